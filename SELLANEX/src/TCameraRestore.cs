/*
 * Restores a slave camera's configuration from its backup zip when the camera's live serial number
 * differs from the one stored in the settings. DoCameraRestore pauses processing if needed and
 * walks every slave index. For each camera it compares the serial number from CoreService with the
 * stored "Camera{i}.SerialNumber" setting. On a mismatch it asks the user (unless unconfirmed
 * replacement is set), then runs the script object's Replace on a worker thread while the UI
 * thread polls. After a success, SaveCameraSerialNumber records the new serial and a program reset
 * follows the loop; m_CameraRestoreRunning blocks re-entry.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Genius;

namespace SELLANEX
{
	/// <summary>
	/// Manage the fast-replacement of slave cameras
	/// </summary>
	public class TCameraRestore
	{
		/// <summary>
		/// Worker that runs CameraRestoreThreadProc; a new one is created for each replaced camera
		/// and cleared once it ends.
		/// </summary>
		private Thread m_Thread;
		private CoreService m_svc;
		private Settings m_Settings;
		private SELLANEXMain m_GUI;
		/// <summary>
		/// Indexed by the same slave index i as m_GUI.SlaveName; supplies the camera part of the
		/// backup zip name.
		/// </summary>
		private string[] m_CameraName;
		/// <summary>
		/// Indexed by slave index i; becomes the script object's host address for that camera.
		/// </summary>
		private string[] m_CameraAddrArr;
		/// <summary>
		/// Port given to the script object for every camera.
		/// </summary>
		private int m_CameraSoket;
		/// <summary>
		/// Created on the first camera that needs replacing and reused for the rest of the run; set
		/// to null at the end so the next run creates it again.
		/// </summary>
		private Genius.ScriptObject m_GeniusScriptObj;
		/// <summary>
		/// m_BackupPath is read once, when the script object is created; m_BackupFile is set per
		/// camera on the UI thread before the worker starts and read by it.
		/// </summary>
		private string m_BackupPath, m_BackupFile;
		/// <summary>
		/// Re-entry guard: DoEvents in the polling loop can dispatch another call to
		/// DoCameraRestore, which returns at once while this is true.
		/// </summary>
		private bool m_CameraRestoreRunning;
		/// <summary>
		/// Handoff between worker and UI thread: 0 while Replace runs, 1 on failure, 2 on success.
		/// </summary>
		private int m_GeniusResult;
		
		public TCameraRestore(  SELLANEXMain theApp, 
								CoreService S, 
								Settings MySettings, 
								string[] CameraName,
								string[] CameraAddrArr,
								int CameraSoket) 
		{
			m_svc			= S;
			m_Settings		= MySettings;
			m_GUI			= theApp;
			m_CameraName	= CameraName;
			m_CameraAddrArr = CameraAddrArr;
			m_CameraSoket	= CameraSoket;
			m_CameraRestoreRunning = false;
		}

		/// <summary>
		/// Store configuration parameters on master
		/// </summary>
		/// <param name="i">Camera number</param>
		public void SaveCameraSerialNumber(int i)
		{
			string SerialNumber;
			string Description;

			m_svc.GetCameraSerialNumber(i, out SerialNumber);
			// An empty or default serial is warned about and stored as "", so DoCameraRestore
			// later finds no backup serial and logs the camera as not fast-replaceable.
			if((SerialNumber.Length==0) || (SerialNumber=="A03D00001"))
			{
				Description = $"{m_GUI.SlaveName[i]} camera has an invalid or default serial number and will never be fast-replaced";
				MessageBox.Show(Description);
				SerialNumber = "";
			}
			// For i=2 the key is "Camera2.SerialNumber", the same key DoCameraRestore looks up.
			Description = $"Camera{i}.SerialNumber";
			try
			{
				//Update or add serial number parameter
				m_Settings.Update(Description, SerialNumber);
			}
			catch (System.ArgumentOutOfRangeException)
			{
				// Update throws ArgumentOutOfRangeException when the key is absent, so the first
				// save for a camera adds it and later saves update it.
				m_Settings.Add(Description, SerialNumber);
			}
		}

		/// <summary>
		/// Execute fast-replacement procedure
		/// </summary>
		public void DoCameraRestore() 
		{
			int i;
			int ResetNeeded = 0;
			string BackupSerialNumber;
			string SerialNumber;
			string Description;
			Setting Par;
			// Records whether processing was running so each exit path can restart it.
			bool GUIWasStarted = false;
			System.Windows.Forms.Cursor PrevCursor = System.Windows.Forms.Cursor.Current;
			int UnconfirmedReplacement;

			if(m_CameraRestoreRunning == true) // Change to System.Windows.Forms.Timer if more than a running thread is required
			{
				return;
			}
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			if(m_svc.Status!=CoreService.TServiceStatus.Idle) 
			{
				m_GUI.StopProcessing();
				GUIWasStarted = true;
			}
			m_CameraRestoreRunning = true;
			// Reset stays disabled during the run. Every exit re-enables it and calls ProgramReset
			// only if at least one camera was already replaced.
			m_svc.ConfigureProgramReset(false);
			// 1 selects unattended mode: no confirmation question, no per-camera success box, and
			// messages go through MessageForm instead of MessageBox.
			m_svc.GetCameraUnconfirmedReplacement(out UnconfirmedReplacement);

			// Start operation
			for (i=0; i<=m_GUI.SlaveName.Length-1;i++)
			{
				// Read stored camera configuration
				m_svc.GetCameraSerialNumber(i, out SerialNumber);
				// Cameras reporting no serial number are skipped without a log entry.
				if ((SerialNumber==null) || (SerialNumber.Length == 0)) 
				{
					continue;
				}
				if (SerialNumber=="A03D00001")
				{
					Description = string.Format("{0} camera has a default serial number and can't be fast-replaced.", m_GUI.SlaveName[i]);
					m_svc.LogWrite("GUI", Description, Description.Length);
					continue;
				}
				Description = $"Camera{i}.SerialNumber";
				try
				{
					// A missing setting throws ArgumentOutOfRangeException and is treated as an
					// empty backup serial.
					Par = m_Settings.Item(Description);
					BackupSerialNumber = Par.Value;
				}
				catch (System.ArgumentOutOfRangeException) 
				{
					BackupSerialNumber = "";
				}
				//If there is no backup file nothing can be done
				if (BackupSerialNumber == "")
				{
					Description = string.Format("Backup of {0} camera was not available and can't be fast-replaced.", m_GUI.SlaveName[i]);
					m_svc.LogWrite("GUI", Description, Description.Length);
					continue;
				}
				
				//Confirmation
				if(SerialNumber!=BackupSerialNumber)
				{
					// Differing serials mean the camera was swapped; equal serials mean the
					// original camera is still fitted and it is skipped.
					if(UnconfirmedReplacement==0)
					{

						Description = string.Format("{0} camera serial number is changed from {1} to {2}.\n\rReplace the configuration of the old camera on the new one?", m_GUI.SlaveName[i], BackupSerialNumber, SerialNumber);
						DialogResult Result;
						Result = MessageBox.Show(m_GUI, Description, "Question", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
						if(Result==DialogResult.Cancel)
						{
							continue;
						}
					}
				}
				else
				{
					continue;
				}
				// Alloc the Scriptobject if necessary
				if(m_GeniusScriptObj == null)
				{
					try
					{							
						// Created only once a camera actually needs replacing, so a run where no
						// serial changed never creates it.
						m_GeniusScriptObj = new Genius.ScriptObjectClass();
					}
					#region exception handling
					catch(System.Runtime.InteropServices.COMException Excep)
					{
						// Server busy: wait one second and try once more; a second failure aborts
						// the run.
						if(Excep.ErrorCode == unchecked((int)0x8001010A))	// RPC_E_SERVERCALL_RETRYLATER
						{
							System.Threading.Thread.Sleep(1000);
							try
							{
								m_GeniusScriptObj = new Genius.ScriptObjectClass();
							}
							catch(System.Runtime.InteropServices.COMException etwo)
							{
								if(UnconfirmedReplacement==1)
								{
									string[] Mess2 = new string[2];
									Mess2[0] = etwo.Message;
									Mess2[1] = "Camera fast-replacement procedure: Genius not available.";
									MessageForm.ShowDialog(null, Mess2, false);
									m_svc.LogWrite("GUI", Mess2[0], Mess2[0].Length);
									m_svc.LogWrite("GUI", Mess2[1], Mess2[1].Length);
								}
								else
								{
									Description = etwo.Message;
									Description += "\n\rCamera fast-replacement procedure: Genius not available.";
									MessageBox.Show(Description ,"Error",MessageBoxButtons.OK,MessageBoxIcon.Error);									
									m_svc.LogWrite("GUI", Description, Description.Length);
								}
								
								// Each abort path undoes the run in the same order: clear the
								// guard, re-enable reset, reset if earlier cameras were already
								// replaced, restart processing, restore the cursor, then call
								// KillIfFastRestoreSpawn.
								m_CameraRestoreRunning = false;
								m_svc.ConfigureProgramReset(true);
								if(ResetNeeded>0) 
								{
									m_svc.BackupConfigurationFileToKey();							
									m_svc.ProgramReset();
								}
								if(GUIWasStarted) m_GUI.StartProcessing(false);
								System.Windows.Forms.Cursor.Current = PrevCursor;
								m_GUI.KillIfFastRestoreSpawn();
								return;
							}							
						}
						else if(Excep.ErrorCode == unchecked((int)0x80038200))
						{
							// This error code is reported as scripts being unable to run while
							// Genius itself is open.
							if(UnconfirmedReplacement==1)
							{
								string[] Mess2 = new string[2];
								Mess2[0] = "Camera fast-replacement procedure: Genius not available:";
								Mess2[1] = "Cannot execute scripts while Genius is running. Please quit Genius and retry.";
								MessageForm.ShowDialog(null, Mess2, false);
								m_svc.LogWrite("GUI", Mess2[0], Mess2[0].Length);
								m_svc.LogWrite("GUI", Mess2[1], Mess2[1].Length);
							}
							else
							{
								Description = "Camera fast-replacement procedure: Genius not available:\n\r";
								Description += "Cannot execute scripts while Genius is running. Please quit Genius and retry.";
								MessageBox.Show(Description, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
								m_svc.LogWrite("GUI", Description, Description.Length);
							}
							
							m_CameraRestoreRunning = false;
							m_svc.ConfigureProgramReset(true);
							if(ResetNeeded>0) 
							{
								m_svc.BackupConfigurationFileToKey();							
								m_svc.ProgramReset();
							}
							if(GUIWasStarted) m_GUI.StartProcessing(false);
							System.Windows.Forms.Cursor.Current = PrevCursor;
							m_GUI.KillIfFastRestoreSpawn();
							return;
						}					
						else
						{
							// Any other COM error aborts the run with the exception's own message.
							if(UnconfirmedReplacement==1)
							{
								string[] Mess2 = new string[1];
								Mess2[0] = $"Camera fast-replacement procedure: {Excep.Message}";
								MessageForm.ShowDialog(null, Mess2, false);
								m_svc.LogWrite("GUI", Mess2[0], Mess2[0].Length);
							}
							else
							{
								Description = $"Camera fast-replacement procedure: {Excep.Message}";
								MessageBox.Show(Description, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
								m_svc.LogWrite("GUI", Description, Description.Length);
							}
							
							m_CameraRestoreRunning = false;
							m_svc.ConfigureProgramReset(true);
							if(ResetNeeded>0) 
							{
								m_svc.BackupConfigurationFileToKey();							
								m_svc.ProgramReset();
							}
							if(GUIWasStarted) m_GUI.StartProcessing(false);
							System.Windows.Forms.Cursor.Current = PrevCursor;
							m_GUI.KillIfFastRestoreSpawn();
							return;
						}
					}
					#endregion
					// Transport is set once per object; host and port are set per camera below.
					m_GeniusScriptObj.TransportType = DLPROTLib.__MIDL___MIDL_itf_DLProt_0000_0001.DLPROT_TCP_TRANSPORT_TYPE_CLIENT;
					// Read backup path
					if(!m_svc.GetBackupPath(out m_BackupPath))
					{
						if(UnconfirmedReplacement==1)
						{
							string[] Mess2 = new string[1];
							Mess2[0] = $"Unable to read the backup path \"{m_BackupPath}\" from the master core.";
							MessageForm.ShowDialog(null, Mess2, false);
							m_svc.LogWrite("GUI", Mess2[0], Mess2[0].Length);
						}
						else
						{
							Description = $"Unable to read the backup path \"{m_BackupPath}\" from the master core.";
							MessageBox.Show(Description, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							m_svc.LogWrite("GUI", Description, Description.Length);
						}
						// Dropped, so the next restore creates it again and rereads the path.
						m_GeniusScriptObj = null;
						m_CameraRestoreRunning = false;
						m_svc.ConfigureProgramReset(true);
						if(ResetNeeded>0) 
						{
							m_svc.BackupConfigurationFileToKey();							
							m_svc.ProgramReset();
						}
						if(GUIWasStarted) m_GUI.StartProcessing(false);
						System.Windows.Forms.Cursor.Current = PrevCursor;
						m_GUI.KillIfFastRestoreSpawn();
						return;
					}
				}	
				m_GeniusScriptObj.HostAddress = m_CameraAddrArr[i]; 
				m_GeniusScriptObj.IPPort = m_CameraSoket;
				m_GeniusScriptObj.MaskErrors = true;
				// With path "D:\Backup\" and name "Left" this gives "D:\Backup\Left camera
				// backup.zip"; no separator is inserted, so the stored path's own trailing
				// separator splits folder and file.
				m_BackupFile = $"{m_BackupPath}{m_CameraName[i]} camera backup.zip";
				// Cleared before the worker starts so the loop cannot see the previous camera's
				// result.
				m_GeniusResult = 0;
				m_Thread = new Thread(new ThreadStart(CameraRestoreThreadProc));
				m_Thread.Start();
				// Polls instead of calling Join so the UI thread keeps pumping messages while
				// Replace runs, even while it waits on the network; m_GeniusResult stays 0 until the
				// worker finishes, then becomes 1 (failed) or 2 (succeeded).
				while((m_GeniusResult == 0) && m_Thread.IsAlive) 
				{
					System.Windows.Forms.Application.DoEvents();
					System.Threading.Thread.Sleep(100);
				}
				m_Thread = null;

				// On failure the stored serial is left unchanged, so the next run offers this
				// camera again.
				if(m_GeniusResult == 1)
				{
					if(UnconfirmedReplacement==1)
					{
						string[] Mess2 = new string[2];
						Mess2[0] = $"{m_GUI.SlaveName[i]} camera fast-replacement procedure failed:";
						Mess2[1] = m_GeniusScriptObj.LastErrorText;
						MessageForm.ShowDialog(null, Mess2, false);
						m_svc.LogWrite("GUI", Mess2[0], Mess2[0].Length);
						m_svc.LogWrite("GUI", Mess2[1], Mess2[1].Length);
					}
					else
					{
						Description = $"{m_GUI.SlaveName[i]} camera fast-replacement procedure failed: \"{m_GeniusScriptObj.LastErrorText}.\"";
						MessageBox.Show(Description, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						m_svc.LogWrite("GUI", Description, Description.Length);
					}
					
				}
				else
				{
					if(UnconfirmedReplacement==0)
					{
						Description = $"{m_GUI.SlaveName[i]} camera fast-replacement procedure terminated with success.";
						MessageBox.Show(Description, "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
						m_svc.LogWrite("GUI", Description, Description.Length);
					}
					// Storing the new serial makes the next run see a match; ResetNeeded counts
					// successful replacements.
					SaveCameraSerialNumber(i); //Save new camera's serial number
					ResetNeeded++;
				}
			}
			// Dropping the reference and forcing a collection lets the COM object go before the
			// reset, and the next run creates a fresh one.
			m_GeniusScriptObj= null;
			System.GC.Collect();
			m_svc.ConfigureProgramReset(true);
			if(ResetNeeded>0) 
			{
				if(UnconfirmedReplacement==1)
				{
					string[] Mess2 = new string[2];
					Mess2[0] = "Camera fast-replacement procedure completed.";
					Mess2[1] = "Remember to backup current configuration before leaving to save system parameters.";
					MessageForm.ShowDialog(null, Mess2, false);
					m_svc.LogWrite("GUI", Mess2[0], Mess2[0].Length);
					m_svc.LogWrite("GUI", Mess2[1], Mess2[1].Length);
				}
				else
				{
					Description = "Camera fast-replacement procedure completed.";
					Description += "\n\rRemember to backup current configuration before leaving to save system parameters.";
					MessageBox.Show(Description, "Info", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					m_svc.LogWrite("GUI", Description, Description.Length);
				}
				
				// The configuration is backed up to the key before resetting, as on the abort
				// paths.
				m_svc.BackupConfigurationFileToKey();
				m_svc.ProgramReset();
			}
			if(GUIWasStarted) m_GUI.StartProcessing(false);
			m_CameraRestoreRunning = false;
			m_GUI.KillIfFastRestoreSpawn();
		}
		
		/// <summary>
		/// Call camera's replace method
		/// </summary>
		private void CameraRestoreThreadProc()
		{
			// Runs on the worker thread; Replace returning true maps to 2 and false to 1, which
			// ends the UI thread's polling loop.
			m_GeniusResult = m_GeniusScriptObj.Replace(m_BackupFile) ? 2 : 1;
		}
	}
}
