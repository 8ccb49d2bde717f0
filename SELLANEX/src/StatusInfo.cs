using System;
using System.Drawing;
using System.Windows.Forms;
using UserControls;

namespace SELLANEX
{
	/// <summary>
	/// "Status Information" MDI child: one DecoderControl per slave, the SensorsControl and the
	/// service's messages, refreshed by OnStatusInformation.
	///
	/// Layout of StatusArray (the service's status event), an int[] of 3 + 7 * slaveCount values:
	///   [0]  conveyor speed, mm/s
	///   [1]  triggering: 0 = not triggering, any other value = triggering
	///   [2]  package sequence number
	///   then 7 values for each slave i, in slave order, at 3 + 7 * i + k:
	///   k=0  camera LED       (LedStates: 0 Normal, 1 Warning, 2 Critical, 3 Undefined)
	///   k=1  decoder LED      (LedStates)
	///   k=2  illuminator LED  (LedStates)
	///   k=3  decoding load, percent (may exceed 100)
	///   k=4  total processing load, percent (may exceed 100)
	///   k=5  decoding overload factor (0 green, 1 yellow, 2 red, other grey)
	///   k=6  total overload factor (same colours)
	/// The camera and decoder LED tooltips name the LED state ("Disconnected" for Undefined).
	/// MessageList: the service's messages, one per line separated by CR LF, shown as given.
	/// </summary>
	public class StatusInfo : MDIChildWndClass
	{
		private const int VALUES_PER_SLAVE = 7;
		private const int FIRST_SLAVE_VALUE = 3;

		private DecoderControl[] m_Decoders;
		private SensorsControl m_Sensors;
		private TextBox m_Messages;

		public StatusInfo(SELLANEXMain fParent, Settings setts, int slaveCount, string[] slaveNames, CoreService svc)
			: base(fParent, setts, "StatusInfo")
		{
			Text = "Status Information";
			AutoScroll = true;

			int y = 4;
			m_Decoders = new DecoderControl[slaveCount];
			for (int i = 0; i < slaveCount; i++)
			{
				m_Decoders[i] = new DecoderControl();
				m_Decoders[i].Location = new Point(4, y);
				m_Decoders[i].BackColor = SystemColors.Control;
				Controls.Add(m_Decoders[i]);
				m_Decoders[i].SlaveName = slaveNames[i];
				y += m_Decoders[i].Height + 2;
			}

			m_Sensors = new SensorsControl();
			m_Sensors.Location = new Point(4, y + 2);
			m_Sensors.BackColor = SystemColors.Control;
			Controls.Add(m_Sensors);
			y += m_Sensors.Height + 6;

			m_Messages = new TextBox();
			m_Messages.Multiline = true;
			m_Messages.ReadOnly = true;
			m_Messages.ScrollBars = ScrollBars.Vertical;
			m_Messages.Location = new Point(4, y);
			m_Messages.Size = new Size(544, 96);
			m_Messages.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			Controls.Add(m_Messages);

			ClientSize = new Size(552, y + m_Messages.Height + 4);
			Closing += new System.ComponentModel.CancelEventHandler(StatusInfo_Closing);
		}

		public void OnStatusInformation(Array StatusArray, string MessageList)
		{
			int[] values = (int[])StatusArray;

			m_Sensors.Speed = values[0];
			m_Sensors.Triggering = values[1] != 0;
			m_Sensors.PkgSqc = values[2];

			for (int i = 0; i < m_Decoders.Length; i++)
			{
				int baseIndex = FIRST_SLAVE_VALUE + VALUES_PER_SLAVE * i;
				DecoderControl dc = m_Decoders[i];

				dc.CameraLedStatus = (LedStates)values[baseIndex];
				dc.DecoderLedStatus = (LedStates)values[baseIndex + 1];
				dc.IlluminatorLedStatus = (LedStates)values[baseIndex + 2];
				dc.CameraTooltip = LedTooltip(dc.CameraLedStatus);
				dc.DecoderTooltip = LedTooltip(dc.DecoderLedStatus);
				dc.DecProcessingLoad = values[baseIndex + 3];
				dc.TotProcessingLoad = values[baseIndex + 4];
				dc.DecOverload = values[baseIndex + 5];
				dc.TotOverload = values[baseIndex + 6];
			}

			m_Messages.Text = MessageList;
		}

		private static string LedTooltip(LedStates s)
		{
			return s == LedStates.Undefined ? "Disconnected" : s.ToString();
		}

		/// <summary>
		/// Cancelling keeps the window alive, since WM_CLOSE alone only hides it.
		/// </summary>
		private void StatusInfo_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = true;
		}
	}
}
