/*
 * Declares an internal class with no fields or methods in the return values namespace.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;


namespace org.belraro.engine.ui.genericapi.returnvalues
{
	internal class DummyGenericApiReturnValues
	{
		/// <summary>
		/// Takes no arguments and sets no state.
		/// </summary>
		public DummyGenericApiReturnValues()
		{
		}
	}
}
