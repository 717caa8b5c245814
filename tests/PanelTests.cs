/*
 * Each xUnit test runs on a new instance, so it gets a fresh "Motor" panel from
 * Program.CreatePanel, its own LockUI attribute, and a shown form that Dispose closes. The tests
 * drive the panel's grid directly. They enter Value cells to check that Brake's safety popup gates
 * edits, query host properties after data set and search changes, and toggle LockUI to check the
 * grid's visibility.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DeviceView.TabsPanel.DeviceGridPanel;
using GUIDeviceLibrary.SafetyPopup;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using Xunit;

public class PanelTests : System.IDisposable
{
	private readonly ModelAttribute m_lockUI = new ModelAttribute("Value", false);
	private readonly Nano3DriveV1GridPanel m_panel;
	private readonly DataGridView m_grid;
	private readonly Form m_form = new Form();

	public PanelTests()
	{
		m_panel = Program.CreatePanel("Motor", m_lockUI);
		m_grid = m_panel.Controls.OfType<DataGridView>().Single();
		m_form.Controls.Add(m_panel);
		m_form.Show();
	}

	public void Dispose()
	{
		m_form.Dispose();
	}

	// Enters the Value cell, as a click does.
	private bool Edits(int row)
	{
		// Stepping to the read-only Id cell first makes the move to the Value cell a real change
		// of cell, so each call begins a new edit under EditOnEnter.
		m_grid.CurrentCell = m_grid[0, row];
		m_grid.CurrentCell = m_grid[1, row];
		return m_grid.IsCurrentCellInEditMode;
	}

	[Fact]
	public void SafetyParameterAsksBeforeEdit()
	{
		int asked = 0;
		DialogResult answer = DialogResult.Cancel;
		// A popup that opens during Edits is answered from this timer's Tick, which counts it and
		// closes it by setting DialogResult to the current answer.
		using (Timer timer = new Timer { Interval = 50, Enabled = true })
		{
			timer.Tick += delegate
			{
				foreach (SafetyPopupWindow popup in Application.OpenForms.OfType<SafetyPopupWindow>().ToList())
				{
					asked++;
					popup.DialogResult = answer;
				}
			};
			// Brake on row 1 asks, and Cancel refuses the edit (asked 1). OK then allows it (asked
			// 2). Speed on row 0 asks nothing, so asked ends at 2.
			Assert.False(Edits(1));
			answer = DialogResult.OK;
			Assert.True(Edits(1));
			Assert.True(Edits(0));
			Assert.Equal(2, asked);
			// A null port leaves the safety dictionary as it was.
			object noPort = new KeyValuePair<IParametersManagerPort, string>(null, "DeviceParameters");
			m_panel.SetPropertyValue("DATA_SOURCE_PMPORT_MODELID", noPort);
			m_panel.UpdatePropertyValue("DATA_SOURCE_PMPORT_MODELID", noPort);
			Assert.True(Edits(1));
			Assert.Equal(3, asked);
		}
	}

	[Fact]
	public void HostPropertyQueries()
	{
		Assert.Equal(true, m_panel.GetPropertyValue("EXPAND_SUPPORTED"));
		// Moving from Motor to MyMenu is a change and gives true; the same value again gives
		// false.
		Assert.True(m_panel.UpdatePropertyValue("DATA_SOURCE_DATASET", "MyMenu"));
		Assert.False(m_panel.UpdatePropertyValue("DATA_SOURCE_DATASET", "MyMenu"));
		Assert.Equal(false, m_panel.GetPropertyValue("EXPAND_SUPPORTED"));
		Assert.Equal(true, m_panel.GetPropertyValue("SEARCH_SUPPORTED"));
		m_panel.SetPropertyValue("SEARCH", "Spe");
		Assert.Equal(true, m_panel.GetPropertyValue("LAST_SEARCH_SUCCESSFULL"));
		m_panel.SetPropertyValue("SEARCH", "Spin");
		Assert.Equal(false, m_panel.GetPropertyValue("LAST_SEARCH_SUCCESSFULL"));
		m_grid.Columns[0].Visible = false;
		Assert.Equal("Value", m_panel.GetPropertyValue("VISIBLE_COLUMNS_ORDER"));
		Assert.Null(m_panel.GetPropertyValue(null));
	}

	[Fact]
	public void LockUIHidesGrid()
	{
		m_lockUI.Value = true;
		Assert.False(m_grid.Visible);
		m_lockUI.Value = false;
		Assert.True(m_grid.Visible);
		// A grid hidden before the lock stays hidden after it.
		m_grid.Visible = false;
		m_lockUI.Value = true;
		m_lockUI.Value = false;
		Assert.False(m_grid.Visible);
		System.Exception error = null;
		Application.ThreadException += (sender, e) => error = e.Exception;
		// This LockUI parameter has no "Value" attribute.
		Program.CreatePanel("Motor", new ModelAttribute("Default", true)).CreateControl();
		Assert.Null(error);
	}
}
