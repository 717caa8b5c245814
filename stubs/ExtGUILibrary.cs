// Stand-in for the maker's ExtGUILibrary: the base grid panel and the kernel.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping;
using GUILibraryInterfaces.Common;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Model;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping
{
	public enum CellStates { Editable }

	public class StateTransitionEventArgs : CancelEventArgs
	{
		public CellStates CellState;
		public bool StateValue;
		public IAttribute Attribute;
	}
}

namespace ExtGUILibrary.Panels
{
	public class ElementsProvider : Dictionary<string, object>
	{
		public T GetElement<T>(string path)
		{
			return (T)this[path];
		}
	}

	public class Kernel
	{
		public static readonly Kernel Application = new Kernel();
		public readonly ElementsProvider ElementsProvider = new ElementsProvider();
	}

	public class GridPanel : UserControl
	{
		protected readonly Kernel kernel = Kernel.Application;
		protected readonly DataGridView psGrid1 = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, EditMode = DataGridViewEditMode.EditOnEnter };
		protected bool m_bLastSearchSuccessfull;
		public readonly PropertyModel PSBackColor = new PropertyModel(), PSVisible = new PropertyModel(), PSWidgetIdentifer = new PropertyModel();
		private readonly Dictionary<string, object> m_properties = new Dictionary<string, object>();

		public GridPanel()
		{
			psGrid1.Columns.Add("Id", "Id");
			psGrid1.Columns.Add("Value", "Value");
			psGrid1.Columns[0].ReadOnly = true;
			psGrid1.CellBeginEdit += delegate(object sender, DataGridViewCellCancelEventArgs e)
			{
				StateTransitionEventArgs args = new StateTransitionEventArgs { CellState = CellStates.Editable, StateValue = true, Attribute = (IAttribute)psGrid1.Rows[e.RowIndex].Tag };
				OnBeforeStateTransition(this, args);
				e.Cancel = args.Cancel;
			};
			Controls.Add(psGrid1);
		}

		protected virtual void OnBeforeStateTransition(object sender, StateTransitionEventArgs e)
		{
		}

		public virtual void SetPropertyValue(string propertyName, object propertyValue)
		{
			Keep(propertyName, propertyValue);
		}

		public virtual bool UpdatePropertyValue(string propertyName, object propertyValue)
		{
			bool changed = !Equals(Kept(propertyName), propertyValue);
			Keep(propertyName, propertyValue);
			return changed;
		}

		public virtual object GetPropertyValue(string propertyName)
		{
			return Kept(propertyName);
		}

		private object Kept(string propertyName)
		{
			m_properties.TryGetValue(propertyName, out object propertyValue);
			return propertyValue;
		}

		private void Keep(string propertyName, object propertyValue)
		{
			m_properties[propertyName] = propertyValue;
			if (propertyName == "SEARCH")
				Search((string)propertyValue);
			else if (propertyName.StartsWith("DATA_SOURCE"))
				FillGrid();
		}

		private void FillGrid()
		{
			// The rows stay until the port, the model and the data set are known.
			IModel model = Kept("DATA_SOURCE_PMPORT_MODELID") is KeyValuePair<IParametersManagerPort, string> models ? models.Key?.GetModel(models.Value) : null;
			Configuration configuration = model?.GetConfiguration(Kept("DATA_SOURCE_DATASET") as string ?? "");
			if (configuration == null)
				return;
			psGrid1.Rows.Clear();
			foreach (Parameter parameter in configuration)
			{
				IAttribute value = parameter.GetAttribute("Value");
				psGrid1.Rows[psGrid1.Rows.Add(parameter.Id, value?.Value)].Tag = value;
			}
		}

		private void Search(string text)
		{
			DataGridViewRow found = psGrid1.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.Cells.Cast<DataGridViewCell>().Any(c => System.Convert.ToString(c.Value).Contains(text)));
			psGrid1.ClearSelection();
			if (found != null)
				found.Selected = true;
			m_bLastSearchSuccessfull = found != null;
		}

		protected bool ExpandCollapseSupported()
		{
			return psGrid1.Rows.Count > 0;
		}

		protected bool SearchSupported()
		{
			return ExpandCollapseSupported();
		}

		protected string VisibleColumnsOrder()
		{
			return string.Join(",", psGrid1.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.Name));
		}
	}
}
