/*
 * Tests MenuItemAction. Perform calls a MenuManager method named by Method, passing Param when one
 * is given, and PerformStatic does the same on a static type. ToString renders the call. The
 * Target and Method converters offer a fixed list of targets and the methods of whichever target
 * is chosen. StaticProbe and the stub MediaPlayer keep static state, and that state is how the
 * static calls are checked.
 */
using System;
using System.ComponentModel;
using System.Linq;
using BrariTro.TextureMenu;
using BrariTro.TextureMenu.Configuration;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace TextureMenu.Tests
{
	/// <summary>
	/// Keeps the last string passed to Take, so a method called by name on a static type can be
	/// checked.
	/// </summary>
	public static class StaticProbe
	{
		public static string Last;
		public static void Take(string s) { Last = s; }
	}

	public class ActionTests
	{
		[Fact]
		public void PerformCallsTheMethodWithOrWithoutParam()
		{
			var mm = new MenuManager();
			new MenuItemAction { Method = "ShowPopup", Param = "Box" }.Perform(mm);
			Assert.True(mm.DisplayPopUp);
			Assert.Equal("Box", mm.ActivePopUp);
			new MenuItemAction { Method = "HidePopup" }.Perform(mm);
			Assert.False(mm.DisplayPopUp);

			new MenuItemAction { Method = "Pause" }.PerformStatic(typeof(MediaPlayer));
			Assert.Equal(MediaState.Paused, MediaPlayer.State);
			new MenuItemAction { Method = "Take", Param = "p" }.PerformStatic(typeof(StaticProbe));
			Assert.Equal("p", StaticProbe.Last);
		}

		[Fact]
		public void ToStringQuotesOnlyAGivenParam()
		{
			Assert.Equal("Manager.NextMenu(\"x\")", new MenuItemAction { Target = "Manager", Method = "NextMenu", Param = "x" }.ToString());
			// An empty Param gives empty parentheses, the same as a missing one, while any other
			// Param is quoted.
			Assert.Equal("Manager.Exit()", new MenuItemAction { Target = "Manager", Method = "Exit", Param = "" }.ToString());
			Assert.Equal("Game.Exit()", new MenuItemAction { Target = "Game", Method = "Exit" }.ToString());
		}

		/// <summary>
		/// Asks the property's converter for its standard values, giving it a context built from
		/// this action and property; exclusive tells whether only the listed values may be entered.
		/// </summary>
		private static TypeConverter.StandardValuesCollection Values(MenuItemAction action, string property, out bool exclusive)
		{
			var descriptor = TypeDescriptor.GetProperties(action)[property];
			var context = new TestContext(action, descriptor);
			exclusive = descriptor.Converter.GetStandardValuesExclusive(context);
			return descriptor.Converter.GetStandardValues(context);
		}

		[Fact]
		public void ConverterListsTargetsAndTheMethodsOfTheChosenTarget()
		{
			bool exclusive;
			var action = new MenuItemAction { Target = "Manager" };
			Assert.Equal(new[] { "Game", "Manager", "MusicPlayer", "MediaPlayer", "this" }, Values(action, "Target", out exclusive).Cast<string>());
			Assert.True(exclusive);

			var methods = Values(action, "Method", out exclusive).Cast<string>().ToList();
			Assert.True(exclusive);
			Assert.Contains("NextMenu", methods);
			Assert.Single(methods, m => m == "SetMenu");

			action.Target = "MediaPlayer";
			Assert.Contains("Pause", Values(action, "Method", out exclusive).Cast<string>());

			action.Target = "this";
			// For this, the list is empty and not exclusive, so any method name may be typed.
			Assert.Empty(Values(action, "Method", out exclusive));
			Assert.False(exclusive);

			action.Target = "Game";
			DropDownOptionsConverter.InjectData(new Game());
			Assert.Contains("Run", Values(action, "Method", out exclusive).Cast<string>());
			Assert.True(exclusive);
		}
	}
}
