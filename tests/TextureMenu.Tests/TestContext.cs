using System;
using System.ComponentModel;

namespace TextureMenu.Tests
{
	/// <summary>
	/// The context a property grid hands to converters and editors: the object and the property.
	/// </summary>
	public class TestContext : ITypeDescriptorContext
	{
		public TestContext(object instance, PropertyDescriptor property)
		{
			Instance = instance;
			PropertyDescriptor = property;
		}

		public object Instance { get; private set; }
		public PropertyDescriptor PropertyDescriptor { get; private set; }
		public IContainer Container { get { return null; } }
		public object GetService(Type serviceType) { return null; }
		public bool OnComponentChanging() { return true; }
		public void OnComponentChanged() { }
	}
}
