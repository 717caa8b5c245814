/*
 * A grid panel that asks the user to confirm before a parameter listed in its safety dictionaries
 * becomes editable, and hides its grid while the device model's LockUI flag is true. The safety
 * dictionaries are filled from the model named by the DATA_SOURCE_PMPORT_MODELID property, and the
 * DATA_SOURCE_DATASET property decides whether expand/collapse is reported as supported. OnLoad
 * subscribes to the LockUI attribute, so lock changes have no effect before the panel loads.
 */
using GUIDeviceLibrary.SafetyPopup;
using ParametersManager.Valorizations.Model;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping;
using DD.FM.Architecture.SafetyParams;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Architecture;


namespace DeviceView.TabsPanel.DeviceGridPanel
{
	public class Nano3DriveV1GridPanel : ExtGUILibrary.Panels.GridPanel
	{
		#region Properties
        /// <summary>
        /// Suffix compared with the dataset id; a dataset id ending with it makes EXPAND_SUPPORTED
        /// report false.
        /// </summary>
        private const string _MYMENU_DATA_SET_ID = "MyMenu";
		public const string MODEL_PATH = "ATV12#DEV#Drive#DeviceModule.CD.ParameterModel";
		private SafetyMessages m_safetyMsgs;
		private string dataSetId;
		private ParametersManagerBrick provider;
		/// <summary>
		/// Set only when a lock hid a visible grid, so an unlock shows the grid again only if this
		/// panel hid it.
		/// </summary>
		private bool m_NeedUpdate;
		#endregion

		#region constructor
		public Nano3DriveV1GridPanel() 
		{
			InitializeComponent();
			m_safetyMsgs = new SafetyMessages();
			Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		}

		protected override void OnBeforeStateTransition(object sender, StateTransitionEventArgs e)
		{
			// Only a change into the editable state, on an attribute that has a parent, is
			// checked; every other transition goes straight to the base.
			if((e.CellState == CellStates.Editable) && e.StateValue && (e.Attribute != null) && (e.Attribute.Parent != null))
			{
				// The safety dictionary is keyed by the parent's Id, not by the attribute itself.
				string referenceParam = e.Attribute.Parent.Id;
				if(m_safetyMsgs.SafetyParameters.ContainsKey(referenceParam))
				{
					SafetyPopupWindow popup = new SafetyPopupWindow(m_safetyMsgs.SafetyParameters[referenceParam], ePopupButtonType.OkCancel);
					DialogResult dr = popup.ShowDialog(this);
					// Cancel, closing the dialog or any result other than OK cancels the change;
					// the base handler still runs afterwards and sees e.Cancel.
					if(dr != DialogResult.OK)
					{
						e.Cancel = true;
					}
				}
			}
			base.OnBeforeStateTransition(sender, e);
		}

		public override void SetPropertyValue(string propertyName, object propertyValue)
		{
			switch(propertyName)
			{
				case "DATA_SOURCE_PMPORT_MODELID":
					// The value must be this exact pair type or the cast throws; a null port or an
					// empty model id leaves the safety dictionaries unchanged.
					KeyValuePair<IParametersManagerPort, string> portAndModelId = (KeyValuePair<IParametersManagerPort, string>)propertyValue;
					if(portAndModelId.Key != null && !String.IsNullOrEmpty(portAndModelId.Value))
					{
						IModel model = portAndModelId.Key.GetModel(portAndModelId.Value);
						m_safetyMsgs.FillSafetyDictionaries(model);
					}
					break;
				case "DATA_SOURCE_DATASET":
					dataSetId = (string)propertyValue;
					break;
				
			}

			// The base receives every property, including the two handled above.
			base.SetPropertyValue(propertyName, propertyValue);
		}


        public override bool UpdatePropertyValue(string propertyName, object propertyValue)
        {
            // Same handling as SetPropertyValue, but the base runs first and its result is
            // returned unchanged.
            bool retVal = base.UpdatePropertyValue(propertyName, propertyValue);
            switch (propertyName)
            {
                case "DATA_SOURCE_PMPORT_MODELID":
                     KeyValuePair<IParametersManagerPort, string> portAndModelId = (KeyValuePair<IParametersManagerPort, string>)propertyValue;
                    if (portAndModelId.Key != null && !String.IsNullOrEmpty(portAndModelId.Value))
                    {
                        IModel model = portAndModelId.Key.GetModel(portAndModelId.Value);
                        m_safetyMsgs.FillSafetyDictionaries(model);
                    }
                    break;
                case "DATA_SOURCE_DATASET":
                    dataSetId = (string)propertyValue;
                    break;
            }
            return retVal;
        }

		public override object GetPropertyValue(string propertyName)
		{
			object functionReturnValue = null;
			// A null name returns null before the switch is reached.
			if(propertyName == null)
				return functionReturnValue;
			switch(propertyName)
			{
                    case "EXPAND_SUPPORTED":
						if (dataSetId != null && dataSetId.EndsWith(_MYMENU_DATA_SET_ID))
							functionReturnValue = false;
						else
							functionReturnValue = base.ExpandCollapseSupported();
						break;
				case "SEARCH_SUPPORTED":
					functionReturnValue = base.SearchSupported();
					break;
				case "LAST_SEARCH_SUCCESSFULL":
					// This flag comes from the base class; this panel only reports it.
					functionReturnValue = m_bLastSearchSuccessfull;
					break;
				case "VISIBLE_COLUMNS_ORDER":
					functionReturnValue = base.VisibleColumnsOrder();
					break;
				default:
					functionReturnValue = base.GetPropertyValue(propertyName);
					break;
			}
			return functionReturnValue;
		}
		#endregion

		#region Windows Form Designer generated code

        private void lockUIAttr_ValueChanged(object sender, IAttribute attribute)
        {
            // A true value hides the grid and a false value shows it again; both branches lock on
            // the panel so the flag and visibility change together.
            if (attribute.AsBoolean() == true)
            {
                lock (this)
                {
                    if (psGrid1.Visible)
                    {
                        m_NeedUpdate = true;
                        psGrid1.Visible = false;
                    }
                }
            }
            else
            {
                lock (this)
                {
                    // Without this flag an unlock would show a grid that was already hidden for
                    // some other reason.
                    if (m_NeedUpdate)
                    {
                        m_NeedUpdate = false;
                        psGrid1.Visible = true;
                    }
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The provider, model, configuration and parameter are used without null checks; only
            // the final attribute is checked, and if it is missing no handler is attached and the
            // grid never hides.
            provider = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(MODEL_PATH);
            IModel mod = provider.GetModel("DeviceParameters");
            IAttribute att = mod.GetConfiguration("UIManagement").GetParameter("LockUI").GetAttribute("Value");
            if (att != null)
                att.ValueChanged += new IAttributeValueChangedHandler(lockUIAttr_ValueChanged);
        }

        /// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // Nano3DriveV1GridPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "Nano3DriveV1GridPanel";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Equal;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Equal;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Equal;
            this.Size = new System.Drawing.Size(1327, 594);
            this.ResumeLayout(false);
        }
		#endregion
	}
}
