/*
 * Builds a "DeviceParameters" model with three configurations, stores the brick under the panel's
 * MODEL_PATH, then points the panel at it through the port and data set properties. Main takes the
 * data set from the first argument, or "Motor" if there is none. Once the panel loads, it prints
 * the panel's capability queries. A checkbox writes the shared LockUI attribute, and a text box
 * sends each edit as SEARCH and prints whether it matched.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DeviceView.TabsPanel.DeviceGridPanel;
using ExtGUILibrary.Panels;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Model;

// Plays the host: registers the drive's model and shows the panel.
public static class Program
{
	public static Nano3DriveV1GridPanel CreatePanel(string dataSet, ModelAttribute lockUI)
	{
		// Speed becomes row 0 and Brake row 1; only Brake carries a SafetyMessage.
		Configuration motor = new Configuration { new Parameter("Speed", new ModelAttribute("Value", 50)), new Parameter("Brake", new ModelAttribute("Value", true), new ModelAttribute("SafetyMessage", "The load may drop.")) };
		ParametersManagerBrick brick = new ParametersManagerBrick();
		// MyMenu holds the same Configuration instance as Motor, so both data sets list the same
		// two parameters.
		brick["DeviceParameters"] = new Model { { "UIManagement", new Configuration { new Parameter("LockUI", lockUI) } }, { "Motor", motor }, { "MyMenu", motor } };
		Kernel.Application.ElementsProvider[Nano3DriveV1GridPanel.MODEL_PATH] = brick;
		Nano3DriveV1GridPanel panel = new Nano3DriveV1GridPanel { Dock = DockStyle.Fill };
		panel.SetPropertyValue("DATA_SOURCE_PMPORT_MODELID", new KeyValuePair<IParametersManagerPort, string>(brick, "DeviceParameters"));
		panel.SetPropertyValue("DATA_SOURCE_DATASET", dataSet);
		return panel;
	}

	[STAThread]
	public static void Main(string[] args)
	{
		ModelAttribute lockUI = new ModelAttribute("Value", false);
		Nano3DriveV1GridPanel panel = CreatePanel(args.Length > 0 ? args[0] : "Motor", lockUI);
		Action<string> print = name => Console.WriteLine(name + ": " + panel.GetPropertyValue(name));
		panel.Load += delegate
		{
			print("EXPAND_SUPPORTED");
			print("SEARCH_SUPPORTED");
			print("VISIBLE_COLUMNS_ORDER");
		};
		CheckBox lockBox = new CheckBox { Text = "LockUI", Dock = DockStyle.Top };
		lockBox.CheckedChanged += delegate { lockUI.Value = lockBox.Checked; };
		TextBox searchBox = new TextBox { Dock = DockStyle.Top };
		searchBox.TextChanged += delegate
		{
			panel.SetPropertyValue("SEARCH", searchBox.Text);
			print("LAST_SEARCH_SUCCESSFULL");
		};
		Form form = new Form();
		// The Fill panel goes first, so it is laid out last and takes the room left by the two
		// top-docked boxes.
		form.Controls.AddRange(new Control[] { panel, searchBox, lockBox });
		Application.Run(form);
	}
}
