using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace BrariTro.Util
{
	/// <summary>
	/// Deep copies through binary serialization; fields marked NonSerialized are left at their defaults.
	/// </summary>
	public static class ObjectCopier
	{
		public static T Clone<T>(T source)
		{
			BinaryFormatter formatter = new BinaryFormatter();
			using (MemoryStream stream = new MemoryStream())
			{
				formatter.Serialize(stream, source);
				stream.Position = 0;
				return (T)formatter.Deserialize(stream);
			}
		}
	}
}
