/*
 * Runs a Genius backup of each selected device on a background thread, then passes each result to
 * CoreService.BackupToKey to copy it to media. The caller owns the status array; the worker
 * updates its entries in place, moving each from READY through IN_PROGRESS to DONE or one of the
 * FAIL states. Other code follows progress through ActivityStatus(i), IsAlive and ShowWaitForm.
 * Activities run in index order, and one script object is reused and re-pointed at each device's
 * address and port. A failed activity is reported in a message box raised on the worker thread and
 * does not stop the later ones.
 */
using System;
using System.Windows.Forms;
using System.Threading; 
using System.Runtime.InteropServices;
using Genius;

namespace SELLANEX
{
    public class BackupThread
    {
        /// <summary>
        /// The worker picks up only READY and IN_PROGRESS entries. The two FAIL_..._TO_ variants
        /// are set when the Genius backup succeeded but BackupToKey returned an error together with
        /// one of the destination codes checked below.
        /// </summary>
        public enum TActivityStatus :int
        {
            UNSELECTED_ACTSTS, READY_ACTSTS, IN_PROGRESS_ACTSTS, FAIL_ACTSTS, FAIL_ACTSTS_TO_USBKEY, FAIL_ACTSTS_TO_CFLASH, DONE_ACTSTS
        };

        /// <summary>
        /// The caller's array, shared by reference; entry i pairs with m_ActivityName[i],
        /// m_DeviceAddrArr[i] and m_DeviceSoketArr[i].
        /// </summary>
        private TActivityStatus[] m_ActivityStatus;
        public TActivityStatus ActivityStatus(int i)
        {
            return m_ActivityStatus[i];
        }
        /// <summary>
        /// True only while BackupToKey runs for the current activity.
        /// </summary>
        private bool m_ShowWaitForm;
        private Thread m_Thread;
        private TCameraRestore m_CameraRestore;
        private CoreService m_svc;
        private string[] m_ActivityName;
        private string[] m_DeviceAddrArr;
        private int[] m_DeviceSoketArr;


        public bool ShowWaitForm()
        { return m_ShowWaitForm; }
        /// <summary>
        /// m_Thread is set in the constructor, so IsAlive is valid as soon as the object exists.
        /// </summary>
        public bool IsAlive { get { return m_Thread.IsAlive; } }

        /// <summary>
        /// Creates a new Genius script object and sets its
        /// host machine and port number in preparation for connecting. 
        /// </summary>
        private void CreateAndInitializeScriptObjectClass(ref Genius.ScriptObject GeniusScriptObj, int Device)
        {
            // Counts attempts and is incremented before each one; a failure on attempt 4 (4 > 3)
            // gives up, so there are at most four attempts with 1 s pauses between them.
            int num_retries = 0;

            // A null reference means a new COM object is created; otherwise only the host and port
            // are switched to the new device.
            if (GeniusScriptObj == null)
            {
                do
                {
                    try
                    {
                        num_retries++;
                        GeniusScriptObj = new ScriptObjectClass();

                    }
                    catch (COMException ex)
                    {
                        // For this code the method pauses and retries within the attempt limit;
                        // other codes are reported at once.
                        if (ex.ErrorCode == -2147417846)			// RPC_E_SERVERCALL_RETRYLATER
                        {
                            if (num_retries > 3)
                            {
                                string message = "Genius not available:\n\r";
                                message += ex.Message;
                                string text = string.Format("{0} error", m_ActivityName[Device]);
                                MessageBox.Show(message, text);
                                GeniusScriptObj = null;
                                GC.Collect();
                                return; // exit the function doing nothing
                            }
                            // Dropping the reference and forcing a collection lets the failed
                            // object be released before the next attempt.
                            GeniusScriptObj = null;
                            GC.Collect();
                            System.Threading.Thread.Sleep(1000);
                            continue; // try again
                        }
                        // No retry for this code; the user is asked to quit Genius first.
                        if (ex.ErrorCode == -2147253760)			// CONNECT_E_NOCONNECTION
                        {
                            string message = "Genius not available:\n\r";
                            message += "Cannot execute scripts while Genius is running. Please quit Genius and retry.";
                            string text = string.Format("{0} error", m_ActivityName[Device]);
                            MessageBox.Show(message, text);
                            GeniusScriptObj = null;
                            GC.Collect();
                            return; // exit the function doing nothing
                        }

                        // Any other COM error is reported once, with no retry.
                        string msg = "Genius not available:\n\r";
                        msg += ex.Message;
                        string caption = string.Format("{0} error", m_ActivityName[Device]);
                        MessageBox.Show(msg, caption);
                        GeniusScriptObj = null;
                        GC.Collect();
                        return; // exit the function doing nothing
                    }
                    try
                    {
                        // Setup faults share the counter used by creation, so retries spent
                        // creating leave fewer for setup. The transport type is set only on newly
                        // created objects.
                        GeniusScriptObj.TransportType =
                            DLPROTLib.__MIDL___MIDL_itf_DLProt_0000_0001.DLPROT_TCP_TRANSPORT_TYPE_CLIENT;
                        GeniusScriptObj.HostAddress = m_DeviceAddrArr[Device];
                        GeniusScriptObj.IPPort = m_DeviceSoketArr[Device];
                    }
                    catch (Exception ex)
                    {
                        if (num_retries > 3)
                        {
                            string msg = "Genius not available:\n\r";
                            msg += ex.Message;
                            string caption = string.Format("{0} error", m_ActivityName[Device]);
                            MessageBox.Show(msg, caption);
                            GeniusScriptObj = null;
                            GC.Collect();
                            return; // exit the function doing nothing
                        }
                        GeniusScriptObj = null;
                        GC.Collect();
                        System.Threading.Thread.Sleep(1000);
                        continue; // try again
                    }

                    // Both steps succeeded, so the object is non-null and points at device Device.
                    break;
                } while (true);
            }
            else
            {
                // A reused object keeps the transport type it was given when it was created.
                try
                {
                    GeniusScriptObj.HostAddress = m_DeviceAddrArr[Device];
                    GeniusScriptObj.IPPort = m_DeviceSoketArr[Device];
                }
                catch (Exception)
                {
                    // The recursive call gets a null reference, so it takes the creation path with
                    // a new counter starting at zero.
                    GeniusScriptObj = null;
                    GC.Collect();
                    System.Threading.Thread.Sleep(1000);
                    CreateAndInitializeScriptObjectClass(ref GeniusScriptObj, Device); // try again
                }
            }
            return;
        }



        /// <summary>
        /// Thread body. It gets the backup path once, then walks the activities, sets up the script
        /// object for each, runs the Genius backup and then BackupToKey.
        /// </summary>
        private void BackupThreadProc()
        {
            int i, j;
            Genius.ScriptObject GeniusScriptObj=null;

            string file;
		    // Without the backup path nothing runs; every READY entry becomes FAIL and entries in
		    // other states stay as they are.
		    if (!m_svc.GetBackupPath(out file))
		    {
			    for (i = 0; i < m_ActivityStatus.Length; i++)
			    {
				    if (m_ActivityStatus[i] == TActivityStatus.READY_ACTSTS)
				    {
					    m_ActivityStatus[i]= TActivityStatus.FAIL_ACTSTS;
				    }
			    }
			    MessageBox.Show("Unable to read the backup path from the master core.");
			    return;

		    }

		    int num_retries = 0;
		    // i advances only in branches that finish an activity; a catch with retries left keeps
		    // i, so the same activity runs again on the next pass.
		    for (i = 0; i < m_ActivityStatus.Length;)
		    {
			    // IN_PROGRESS is accepted because failure handling may have already promoted the
			    // next READY entry, and because a retried activity is already IN_PROGRESS.
			    if (m_ActivityStatus[i] == TActivityStatus.READY_ACTSTS || m_ActivityStatus[i] == TActivityStatus.IN_PROGRESS_ACTSTS)
			    {
				    m_ActivityStatus[i] = TActivityStatus.IN_PROGRESS_ACTSTS;
				    // Re-points the shared object at device i, or creates one if it is null; it
				    // returns null after giving up.
				    CreateAndInitializeScriptObjectClass(ref GeniusScriptObj, i);
				    // On failure the next READY entry is promoted and the 10 s pause runs only if
				    // one was found. Example: [READY, UNSELECTED, READY] failing at 0 skips index
				    // 1, marks index 2 IN_PROGRESS and sleeps.
				    if (GeniusScriptObj == null)
				    {
					    m_ActivityStatus[i]= TActivityStatus.FAIL_ACTSTS;
					    // if there are remaining activites sleep it
					    if (i < m_ActivityStatus.Length-1)
					    {
						    for (j = i+1 ; j < m_ActivityStatus.Length; j++)
						    {
							    if (m_ActivityStatus[j] == TActivityStatus.READY_ACTSTS)
							    {
								    m_ActivityStatus[j] = TActivityStatus.IN_PROGRESS_ACTSTS;
								    break;
							    }
						    }
						    if (j < m_ActivityStatus.Length) System.Threading.Thread.Sleep(10000); 
					    }
					    i++;
					    num_retries = 0;
					    continue;
				    }

				    // The backup path is joined to the name with no separator added.
				    string filename =  file + m_ActivityName[i]+ ".zip";

				    if (GeniusScriptObj.Backup(filename) == false)
				    {
					    // If reporting the error throws, the catch below treats it as a transient
					    // fault instead of a finished failure.
					    try
					    {
						    num_retries++;
						    string message = "Genius error:\n\r";
						    message += GeniusScriptObj.LastErrorText;
						    string text = string.Format("{0} error", m_ActivityName[i]);
						    MessageBox.Show(message, text);
						    m_ActivityStatus[i]= TActivityStatus.FAIL_ACTSTS;
						    // if there are remaining activites sleep it
						    if (i < m_ActivityStatus.Length-1)
						    {
							    for (j = i+1 ; j < m_ActivityStatus.Length; j++)
							    {
								    if (m_ActivityStatus[j] == TActivityStatus.READY_ACTSTS)
								    {
									    m_ActivityStatus[j] = TActivityStatus.IN_PROGRESS_ACTSTS;
									    break;
								    }
							    }
						    }
						    i++;
						    num_retries = 0;
						    continue;
					    }
					    catch
					    {
						    // give it a chance to recover(appears on soak test, when its called, that we get
						    // platform not initialized exception
						    GeniusScriptObj = null;
						    // The object is dropped, so the next pass on the same i creates a new
						    // one. num_retries counts the passes, and the fourth consecutive throw
						    // fails the activity.
						    GC.Collect();
						    System.Threading.Thread.Sleep(1000);
						    // The retry limit has been reached, so the activity is marked failed
						    // and the worker moves on, promoting the next READY entry with the
						    // same 10 s pause.
						    if (num_retries > 3)
						    {
							    m_ActivityStatus[i]= TActivityStatus.FAIL_ACTSTS;
							    // if there are remaining activites sleep it
							    if (i < m_ActivityStatus.Length-1)
							    {
								    GeniusScriptObj = null;
								    GC.Collect();
								    for (j = i+1 ; j < m_ActivityStatus.Length; j++)
								    {
									    if (m_ActivityStatus[j] == TActivityStatus.READY_ACTSTS)
									    {
										    m_ActivityStatus[j] = TActivityStatus.IN_PROGRESS_ACTSTS;
										    break;
									    }
								    }

								    if (j < m_ActivityStatus.Length) System.Threading.Thread.Sleep(10000); 
							    }
							    i++;
							    num_retries = 0;
							    continue;
						    }
					    }
				    }
				    else
				    {
					    // before backup save the sn of camera
					    // MUST be called here before backup succeeded AND while the camera  is at factory fw
					    if (i < m_svc.GetAvailableSlaves())
					    {
						    m_CameraRestore.SaveCameraSerialNumber(i);
					    }		
					
					    // The flag covers only the BackupToKey call, which sets iDest.
					    m_ShowWaitForm = true;

					    // Only the bare zip name is passed here, unlike the full path given to
					    // Genius.
					    filename =  m_ActivityName[i]+ ".zip";
					    int iDest;
					    string errmsg = m_svc.BackupToKey(i, filename, out iDest);
					    m_ShowWaitForm = false;

					    // A non-empty errmsg means failure, and iDest selects the status; an empty
					    // errmsg means success.
					    if (errmsg.Length > 0)
					    {
						    // Code 4 alone adds the note about the local-only backup to the
						    // message.
						    if (iDest == 4)
						    {
							    errmsg += ".\nBackup done only in local directory \"install directory\\Backup\".\n";
							    errmsg += "Insert USB key for a full backup.";
						    }

						    // Codes 4, 5 and 6 map to FAIL_ACTSTS_TO_USBKEY and 7 and 8 to
						    // FAIL_ACTSTS_TO_CFLASH; both groups save the serial number again for
						    // slave indices.
						    if (iDest == 4 || iDest == 5 || iDest == 6)
						    {   // some problems writing to media so don't save image and
							    //force full decoder install the next time
							    m_ActivityStatus[i] = TActivityStatus.FAIL_ACTSTS_TO_USBKEY;
							    if (i < m_svc.GetAvailableSlaves())
							    {
								    // make sure image does not say to restore from the camera
								    m_CameraRestore.SaveCameraSerialNumber(i);
							    }
						    }
						    else if (iDest == 7 || iDest == 8) // removable media
						    {   // some problems writing to media so don't save image and
							    //force full decoder install the next time
							    m_ActivityStatus[i] = TActivityStatus.FAIL_ACTSTS_TO_CFLASH;
							    if (i < m_svc.GetAvailableSlaves())
							    {
								    // make sure image does not say to restore from the camera
								    m_CameraRestore.SaveCameraSerialNumber(i);
							    }
						    }
						    else
						    {
							    // Any other code with an error message is a plain failure.
							    m_ActivityStatus[i] = TActivityStatus.FAIL_ACTSTS;
						    }

						    string text = string.Format("{0} error", m_ActivityName[i]);
						    MessageBox.Show(errmsg, text);
						    i++;
						    num_retries = 0;
						    continue;
					    }
					    else
					    {
						    // Both the Genius backup and BackupToKey succeeded.
						    m_ActivityStatus[i] = TActivityStatus.DONE_ACTSTS;
						    i++;
						    num_retries = 0;
						    continue;
					    }
				    }
			    }
			    else
			    {
				    // Entries that are not READY or IN_PROGRESS are skipped without changes.
				    i++;
				    num_retries = 0;
			    }
		    }
		    // Releases the shared script object once all activities are done.
		    GeniusScriptObj=null;
	        GC.Collect();
		
        }

        // constructor
        public BackupThread(CoreService S, string[] ActivityName, string[] DeviceAddrArr, int[] DeviceSoketArr, TActivityStatus[] ActivityStatus, TCameraRestore CameraRestore)
        {
	        // All fields are assigned before Start, because the thread body reads them
	        // immediately.
	        m_ActivityName = ActivityName;
	        m_DeviceAddrArr = DeviceAddrArr;
	        m_DeviceSoketArr = DeviceSoketArr;
	        m_ActivityStatus = ActivityStatus;
	        m_CameraRestore = CameraRestore;
	        m_svc = S;
	        // Starting here means there is no separate start call. A new Thread is a foreground
	        // thread by default, so it keeps the process alive until the loop ends.
	        m_Thread = new Thread(new ThreadStart(BackupThreadProc));
	        m_Thread.Start();
        }

    }
}
