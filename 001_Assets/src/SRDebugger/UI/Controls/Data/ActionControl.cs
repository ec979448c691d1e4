/*
 * Wires a UI button to a method reference. SetMethod stores the reference and shows its label in
 * Title. Each click invokes the method, passing null, and logs any exception it throws instead of
 * letting it propagate.
 */
using SRF;
using SRF.Helpers;
using UnityEngine;
using UnityEngine.UI;

namespace SRDebugger.UI.Controls.Data {
	public class ActionControl : OptionsControlBase {
		MethodReference _method;

		[RequiredField] public Button Button;

		[RequiredField] public Text Title;

		public MethodReference Method {
			get { return _method; }
		}

		protected override void Start() {
			base.Start();

			Button.onClick.AddListener(ButtonOnClick);
		}

		void ButtonOnClick() {
			// A click before SetMethod has been called only logs a warning.
			if (_method == null) {
				Debug.LogWarning("[SRDebugger.Options] No method set for action control", this);
				return;
			}

			try {
				_method.Invoke(null);
			}
			catch (System.Exception e) {
				Debug.LogError("[SRDebugger] Exception thrown while executing action.");
				Debug.LogException(e);
			}
		}

		public void SetMethod(string methodName, MethodReference method) {
			_method = method;
			Title.text = methodName;
		}
	}
}
