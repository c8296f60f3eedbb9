/*
 * Reports whether code runs inside the WPF designer. The value is read once, at type
 * initialization, from a private DependencyObject, and an extension method asks the same of any
 * DependencyObject.
 */
using System.ComponentModel;
using System.Windows;

namespace Cydevex.Voices.FineSpeech.WPF {
	static class WPFHelper {
		private class MyDependencyObj : DependencyObject {
			public MyDependencyObj() { }
		}
		private static readonly MyDependencyObj mydep = new MyDependencyObj();

		private static readonly bool _IsInDesignMode;
		static WPFHelper() {
			_IsInDesignMode = mydep.IsInDesignMode();
		}

		public static bool IsInDesignMode {
			get {
				return _IsInDesignMode;
			}
		}

	}

	static class WPFExtension {

		public static bool IsInDesignMode(this DependencyObject dep) {
			return DesignerProperties.GetIsInDesignMode(dep);
		}
	}
}
