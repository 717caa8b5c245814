// Stand-in for the maker's GUIDeviceLibrary: safety messages and their popup.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DD.FM.Architecture.SafetyParams;
using ParametersManager.Valorizations.Model;

namespace GUIDeviceLibrary.SafetyPopup
{
	public enum ePopupButtonType { OkCancel }

	public class SafetyMessages
	{
		public Dictionary<string, SafetyParameter> SafetyParameters = new Dictionary<string, SafetyParameter>();

		// A parameter with a "SafetyMessage" attribute is a safety parameter.
		public void FillSafetyDictionaries(IModel model)
		{
			SafetyParameters = new Dictionary<string, SafetyParameter>();
			foreach (Parameter parameter in model.Values.SelectMany(c => c).Where(p => p.GetAttribute("SafetyMessage") != null))
				SafetyParameters[parameter.Id] = new SafetyParameter { Message = (string)parameter.GetAttribute("SafetyMessage").Value };
		}
	}

	public class SafetyPopupWindow : Form
	{
		public SafetyPopupWindow(SafetyParameter safetyParameter, ePopupButtonType buttons)
		{
			Controls.Add(new Label { Text = safetyParameter.Message, Dock = DockStyle.Fill });
			Controls.Add(new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom });
			Controls.Add(new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom });
		}
	}
}
