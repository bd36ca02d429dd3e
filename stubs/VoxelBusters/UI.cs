// Stand-in for Voxel Busters' UI (native alert dialogs): nothing is shown. Each alert waits in
// PendingAlerts until the host presses one of its buttons with UI.PressAlertButton.
using System;
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
	public delegate void AlertDialogCompletion(string _buttonPressed);

	public class UI
	{
		// Host: the alerts on screen, oldest first; the newest is on top.
		public static List<AlertDialog> PendingAlerts { get; } = new List<AlertDialog>();

		// Host: the alert on top, or null.
		public static AlertDialog PendingAlert { get { return PendingAlerts.Count == 0 ? null : PendingAlerts[PendingAlerts.Count - 1]; } }

		// Host: presses a button of the alert on top (null: its first button); the alert closes and
		// its completion runs.
		public static void PressAlertButton(string _button = null)
		{
			AlertDialog alert = PendingAlert;
			if (alert == null)
				throw new InvalidOperationException("No alert is shown.");
			if (_button == null)
				_button = alert.Buttons[0];
			else if (Array.IndexOf(alert.Buttons, _button) < 0)
				throw new ArgumentException("The alert has no button " + _button);
			PendingAlerts.Remove(alert);
			if (alert.Completion != null)
				alert.Completion(_button);
		}

		public void ShowAlertDialogWithSingleButton(string _title, string _message, string _button, AlertDialogCompletion _onCompletion)
		{
			PendingAlerts.Add(new AlertDialog(_title, _message, new[] { _button }, _onCompletion));
		}
	}

	public class AlertDialog
	{
		public string Title { get; private set; }
		public string Message { get; private set; }
		public string[] Buttons { get; private set; }
		public AlertDialogCompletion Completion { get; private set; }

		public AlertDialog(string title, string message, string[] buttons, AlertDialogCompletion completion)
		{
			Title = title;
			Message = message;
			Buttons = buttons;
			Completion = completion;
		}
	}
}
