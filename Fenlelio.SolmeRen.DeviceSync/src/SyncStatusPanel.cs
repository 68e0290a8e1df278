using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

using Fenlelio.Comms;
using Fenlelio.Comms.Utils;
using Fenlelio.ExecutionQueue;
using Fenlelio.SolmeRen.Templates;
using Fenlelio.SolmeRen.Templates.Properties;
using Fenlelio.SolmeRen.DeviceIndex;
using Fenlelio.SolmeRen.Validator;
using Fenlelio.MLFB;

namespace Fenlelio.SolmeRen.DeviceSync
{
	public partial class SyncStatusPanel : UserControl
	{
		//keys to use when populating the ListView with items
		private const string KeyOutOfDate = "OutOfDate";
		private const string KeyUpToDate = "UpToDate";

		//name of file in device directory that indicates device requires a restart
		public const string RequiresRestartFlagFile = "RequiresRestart.txt";

		//delegate used by tasks to report their status
		public delegate void ReportTaskStatusDelegate(eQueueTaskSuccessState TaskSuccess, string ReportName, string ReportDescription);

		//delegate used to invoke parameterless methods on the main thread
		private delegate void VoidVoidDelegate();

		//flag indicating the current state of the device
		public event SyncStateChangedEventHandler SyncStateChangedEvent;
		private void OnSyncStateChangedEvent(SyncStateHolder State)
		{
			if(SyncStateChangedEvent != null)
			{
				SyncStateChangedEvent.Invoke(this, new SyncStateChangedEventArgs(State));
			}
		}

		/// <summary>
		/// Read and write this only through SyncState, so the ordering check and the change event
		/// are never skipped.
		/// </summary>
		private SyncStateHolder m_CurrentStateDoNotUseUserPropertyInstead = new SyncStateHolder(SyncStateHolder.eStartEndStates.None, SyncStateHolder.eStopStates.None);
		public SyncStateHolder SyncState
		{
			get
			{
				return m_CurrentStateDoNotUseUserPropertyInstead;
			}
			protected set
			{
				//only set the state if the current state can be overriden by the new state
				if(m_CurrentStateDoNotUseUserPropertyInstead.CompareTo(value) > 0)
				{
					m_CurrentStateDoNotUseUserPropertyInstead = value;
					OnSyncStateChangedEvent(m_CurrentStateDoNotUseUserPropertyInstead);
				}
			}
		}
  		public bool DeviceBusy
		{
			get
			{
				// Only the SyncStarted start state counts as busy; None and SyncEnded both allow a
				// new run.
				return (SyncState.StartEndState == SyncStateHolder.eStartEndStates.SyncStarted);
			}
		}
 
		public int SplitterDistance
		{
			get
			{
				return SplitStatusTasks.SplitterDistance;
			}
			set
			{
				SplitStatusTasks.SplitterDistance = value;
			}
		}

		//used for external access to the Type of comms to use
		public string RelayCommsSettingsString
		{
			get
			{
				// The comms settings may still be null before the dialog has been shown, and
				// ToString on null throws, so the status strip falls back to an empty string.
				try
				{
					return m_CommsSettings.ToString();
				}
				catch
				{
					//swallow errors
				}

				return string.Empty;
			}
		}

		//used for external access to the comms settings (configured from main program)
		public RelayCommsSettings CommsSettings
		{
			get
			{
				return m_CommsSettings;
			}
		}

		//the currently selected device directory
		private string m_DeviceDirectory;

		//the currently selected mapping file
		private DeviceTemplateMapping m_TemplateMapping;

		//current project name within the relay (from voltage dependancy file)
		private string m_DeviceProjectName;

		//current minor revision within the relay (from version dependancy file)
		private string m_DeviceMinorRevision;

		//current project guid within the relay
		private string m_ProjectGuid;

		//comms settings used for comms
		private RelayCommsSettings m_CommsSettings;

		//the communications object used for communication
		private Class103 m_103Object;

		private void m_103Object_ProgressUpdateEvent(object Sender, CommsProgressEventArgs EventArgs)
		{
			if(StatusStripProgress.ProgressBar.InvokeRequired == true)
			{
				// Progress events can arrive on a comms thread, so the update is marshalled to the
				// control's thread before Value is set.
				StatusStripProgress.ProgressBar.Invoke(new Class103.ProgressUpdateEventHandle(m_103Object_ProgressUpdateEvent), Sender, EventArgs);               
			}
			else
			{
				// Value throws if Percent is outside the bar's Minimum to Maximum range.
				StatusStripProgress.ProgressBar.Value = EventArgs.Percent;
			}
		}

		/// <summary>
		/// No Input Constructor
		/// </summary>
		public SyncStatusPanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="DeviceDirectory">Directory of device</param>
		/// <param name="TemplateMapping">Template Mapping for device</param>
		/// <param name="CommsSettings">Settings to use for communications</param>
		public SyncStatusPanel(string DeviceDirectory, DeviceTemplateMapping TemplateMapping, RelayCommsSettings CommsSettings, string DeviceProjectName, string DeviceMinorRevision, string ProjectGuid)
		{
			InitializeComponent();

			m_DeviceDirectory = DeviceDirectory;
			m_TemplateMapping = TemplateMapping;
			m_CommsSettings = CommsSettings;
			m_DeviceProjectName = DeviceProjectName;
			m_DeviceMinorRevision = DeviceMinorRevision;
			m_ProjectGuid = ProjectGuid;

			//initialise image list
			ListViewCheck.SmallImageList = new ImageList();
			ListViewCheck.SmallImageList.ColorDepth = ColorDepth.Depth32Bit;
			ListViewCheck.SmallImageList.Images.Add(KeyUpToDate, Resources.RoundLightGreen_16x16);
			ListViewCheck.SmallImageList.Images.Add(KeyOutOfDate, Resources.RoundLightRed_16x16);

			//setup items in list view
			PopulateListView();

			//show comms settings in status strip
			ShowCommsSettingsInStatusStrip();
		}

		#region Public Interface
		/// <summary>
		/// Public interface for synchronising local files with the device
		/// </summary>
		public void SendChanges(string CytenoInstallDirectory)
		{
			List<QueueTaskInvokeMethod.InvokeMethodDelegate> oTaskMethods = new List<QueueTaskInvokeMethod.InvokeMethodDelegate>();

			oTaskMethods.Add(new QueueTaskInvokeMethod.InvokeMethodDelegate(AddSendQueueTasks));
			// Queued as a task rather than run now, so the send and restart tasks are built only
			// after the standard checks and index refresh have run, from the freshly fetched
			// device index.
			oTaskMethods.Add(new QueueTaskInvokeMethod.InvokeMethodDelegate(AddRestartQueueTaskAfterSendChanges));

			//make sure something isn't already happening
			if(DeviceBusy == false && PrepareCommsObject() == true)
			{
				//clear out current tasks and add standard tasks
				AddStandardQueueTasks(true, false, CytenoInstallDirectory);
				
				//add index refresh tasks
				AddRefreshIndexQueueTasks();

				//invoke methods on the fly
				AddQueueTasksOnTheFly("Check Project Differences", "Calculating what requires to be sent to the device.", oTaskMethods);

				// Runs everything asynchronously; DeviceBusy stays true until TaskListCompleted
				// sets a SyncEnded state.
				StartTasks();
			}
		}

		/// <summary>
		/// Public interface for synchronising local files with the device
		/// </summary>
		public void SendEntireProject(string CytenoInstallDirectory)
		{
			//make sure something isn't already happening
			if(DeviceBusy == false && PrepareCommsObject() == true)
			{
				//force index delete (so we just send all files again)
				//which also forces a settings cal send too
				string[] FilesInDirectory = Directory.GetFiles(m_DeviceDirectory, "*.index");
				foreach(string File in FilesInDirectory)
				{
					// Clears read-only so the delete does not throw.
					System.IO.File.SetAttributes(File, FileAttributes.Normal);
					System.IO.File.Delete(File);
				}

				//view new status
				PopulateListView();

				//clear out current tasks and add standard tasks
				AddStandardQueueTasks(true, false, CytenoInstallDirectory);

				//add send tasks afterwards
				AddSendQueueTasks();

				//add restart task
				AddRestartQueueTask(true);

				StartTasks();
			}
		}

		/// <summary>
		/// Public interface for setting comms settings
		/// </summary>
		public void SetCommsSettings()
		{
			//show settings dialog
			PrepareCommsObject(true);
		}

		/// <summary>
		/// Public interface for cancelling a task
		/// </summary>
		public void CancelTasks()
		{
			ListViewCurrentTasks.StopExecutingTasks();		
		}

		/// <summary>
		/// Public interface for restarting a device
		/// </summary>
		public void RestartDevice()
		{
			//make sure something isn't already happening
			if(DeviceBusy == false && PrepareCommsObject() == true)
			{
				//clear out current tasks and add standard tasks
				AddStandardQueueTasks(true, false, string.Empty);
				
				//add restart task
				AddRestartQueueTask(false);

				StartTasks();
			}
		}

		/// <summary>
		/// Public interface for checking device status
		/// </summary>
		public void CheckStatus(string ReydisInstallDirectory)
		{
			//make sure something isn't already happening
			if(DeviceBusy == false && PrepareCommsObject() == true)
			{
				//clear out current tasks and add standard tasks
				AddStandardQueueTasks(true, true, ReydisInstallDirectory);
				
				//add index refresh tasks
				AddRefreshIndexQueueTasks();

				StartTasks();
			}
		}

		public bool DeviceUpToDate()
		{
			bool bUpToDate = true;
			foreach(ListViewItem oItem in ListViewCheck.Items)
			{
				// Every row in the check list counts, including the restart row and any task
				// reports, so a single red row makes the device out of date; an empty list counts
				// as up to date.
				bUpToDate &= (oItem.ImageKey == KeyUpToDate);
			}
			return bUpToDate;
		}
		#endregion

		#region Private methods
		private bool PrepareCommsObject()
		{
			return PrepareCommsObject(false);
		}

		/// <summary>
		/// Check if m_CommsSettings is set, if not or ForceSet == true then open settings dialog
		/// Then create new comms object from settings
		/// </summary>
		/// <returns>If set and created comms object</returns>
		private bool PrepareCommsObject(bool ForceSet)
		{
			//overwrite current comms object (force creation of a new one)
			m_103Object = null;

			//check if settings have already been configured
			if(m_CommsSettings == null || ForceSet == true)
			{
				FormCommsSettings oSettingsForm;

				if(m_CommsSettings == null)
				{
					//create comms settings for first time
					oSettingsForm = new FormCommsSettings();
				}
				else
				{
					//create comms settings dialog with existing settings for editing
					oSettingsForm = new FormCommsSettings(m_CommsSettings);
				}
				oSettingsForm.StartPosition = FormStartPosition.CenterParent;
				// Cancelling the dialog keeps the previous settings, which may still be null, in
				// which case false is returned.
				if(oSettingsForm.ShowDialog() == DialogResult.OK)
				{
					m_CommsSettings = oSettingsForm.CommsSettings;
				}
			}

			//check if settings are set now
			if(m_CommsSettings != null)
			{
				//check if we are in serial or udp mode
				if(m_CommsSettings.ActiveCommsMode == RelayCommsSettings.eActiveCommsMode.Serial)
				{
					//serial
					m_103Object = new Class103Serial(new System.IO.Ports.SerialPort(string.Format("COM{0}", m_CommsSettings.SerialSettings.CommPort),
																					(int)m_CommsSettings.SerialSettings.CommBaudRate,
																					m_CommsSettings.SerialSettings.CommParity));
				}
				else if(m_CommsSettings.ActiveCommsMode == RelayCommsSettings.eActiveCommsMode.UDP)
				{
					//udp
					m_103Object = new Class103UDP(new Class103UDPSettings(m_CommsSettings.UdpSettings.DeviceIPAddress) { RelayPort = m_CommsSettings.IpPort });			
				}

				//attempt to set comms object with settings
				if(m_103Object != null)
				{
					// A fresh handler is attached to each new comms object, so an old object does
					// not keep updating the bar through this panel.
					m_103Object.ProgressUpdateEvent += new Class103.ProgressUpdateEventHandle(m_103Object_ProgressUpdateEvent);
					m_103Object.StationAddress = m_CommsSettings.RelayAddress;
					m_103Object.Password = m_CommsSettings.RelayPassword;
				}
			}

			//make sure settings show up in status bar
			ShowCommsSettingsInStatusStrip();

			//check if the comms object is set or not
			return (m_103Object != null);
		}

		/// <summary>
		/// Shows the comms settings string in the status strip
		/// </summary>
		private void ShowCommsSettingsInStatusStrip()
		{
			StatusStripLabelCommsSettings.Text = RelayCommsSettingsString;
		}

		/// <summary>
		/// Called by QueueTaskInvokeMethod to initialise any requirements for tasks
		/// </summary>
		private void TasksInitialise()
		{
			//make sure tasks can be stopped
			ListViewCurrentTasks.AllowCancel = true;
		}

		/// <summary>
		/// Called by QueueTaskInvokeMethod to prevent cancelling of initialise tasks
		/// </summary>
		private void CapabilityInitialise()
		{
			//prevent cancelling now that we have started changes
			if(ListViewCurrentTasks.InvokeRequired == true)
			{
				ListViewCurrentTasks.Invoke(new VoidVoidDelegate(CapabilityInitialise));
			}
			else
			{
				ListViewCurrentTasks.AllowCancel = false;
			}
		}

		/// <summary>
		/// Called by QueueTaskInvokeMethod to reallow cancelling of finalise tasks
		/// </summary>
		private void CapabilityFinalise()
		{
			ListViewCurrentTasks.AllowCancel = true;
		}

		/// <summary>
		/// Starts the current list of tasks in the ListViewCurrentTasks control
		/// Intialises the busy flag too
		/// </summary>
		private void StartTasks()
		{
			//set flag (also clears previous flags)
			SyncState = new SyncStateHolder(SyncStateHolder.eStartEndStates.SyncStarted, SyncStateHolder.eStopStates.None);

			//start tasks
			ListViewCurrentTasks.StartExecutingTasks();
		}

		/// <summary>
		/// Clears current ListView and populates it with the checks to perform and their status
		/// </summary>
		private void PopulateListView()
		{
			string RestartRequiredName = "Device Restart Required";
			string PathToRestartRequiredFile = Path.Combine(m_DeviceDirectory, RequiresRestartFlagFile);

			//remove old index based tasks
			string CheckTag = "CapabilityOutOfDateCheck";
			List<ListViewItem> oListViewItemsToRemove = new List<ListViewItem>();
			foreach(ListViewItem oItem in ListViewCheck.Items)
			{
				// Removes the capability rows and the restart row but keeps the rows that
				// ReportTaskStatus added under their report names.
				if((oItem.Tag != null && oItem.Tag is string && ((string)oItem.Tag) == CheckTag) || oItem.Text == RestartRequiredName)
				{
					oListViewItemsToRemove.Add(oItem);
				}
			}
			foreach(ListViewItem oItem in oListViewItemsToRemove)
			{
				ListViewCheck.Items.Remove(oItem);
			}

			//add tasks from mapping
			foreach(DeviceCapability oCapability in m_TemplateMapping.Capabilities)
			{
				// Both the row colour here and the send list in AddSendQueueTasks come from the
				// same index diff, so they stay consistent.
				DeviceIndexDiff oDiff = oCapability.IndexForDeviceOutOfDate(m_DeviceDirectory);

				//add to view
				ListViewItem oItem = new ListViewItem(string.Format("Sync State: {0}", oCapability.Name));
				oItem.Tag = CheckTag;
				oItem.SubItems.Add(new ListViewItem.ListViewSubItem(oItem, ((oDiff.IndexDiffers == true) ? "Device Needs Update" : "Device Up to Date")));
				oItem.ImageKey = (oDiff.IndexDiffers == true) ? KeyOutOfDate : KeyUpToDate;
				ListViewCheck.Items.Add(oItem);
			}

			//check restart required file
			bool RestartRequired = File.Exists(PathToRestartRequiredFile);
			ListViewItem oRestartItem = new ListViewItem(RestartRequiredName);
			oRestartItem.SubItems.Add(new ListViewItem.ListViewSubItem(oRestartItem, (RestartRequired == true) ? "Yes" : "No"));
			oRestartItem.ImageKey = (RestartRequired == true) ? KeyOutOfDate : KeyUpToDate;
			ListViewCheck.Items.Add(oRestartItem);

			//and sort and resize
			ListViewCheck.Sort();
			ListViewCheck.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
			// The last column is sized to its header after the content pass, so it is not left
			// narrower than its title.
			ListViewCheck.Columns[ListViewCheck.Columns.Count - 1].AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
		}

		/// <summary>
		/// Adds standard tasks to device sync state
		/// </summary>
		/// <param name="Clear">Whether the task list should be cleared first</param>
		/// <param name="Passive">Whether the tasks should be Passive or not</param>
		/// <param name="CytenoInstallDirectory">Directory where CyteNo Manager is Installed</param>
		private void AddStandardQueueTasks(bool Clear, bool Passive, string CytenoInstallDirectory)
		{
			if(Clear == true)
			{
				//clear out current tasks (including tasks in progress)
				ListViewCurrentTasks.Clear();
			}

			//always first add initialise task to allow cancelling..
			ListViewCurrentTasks.AddTask(new QueueTaskInvokeMethod("Initialising Tasks", "", new QueueTaskInvokeMethod.InvokeMethodDelegate(TasksInitialise)));

            //add validation tasks - unless the install directory is not specified
            if (CytenoInstallDirectory != string.Empty)
			{
				AddValidationQueueTasks(CytenoInstallDirectory, Passive);
			}

			//check we can connect to the device
			ListViewCurrentTasks.AddTask(new QueueTaskCheckConnection(m_103Object, new ReportTaskStatusDelegate(ReportTaskStatus)));

			//check serial number matches
			ListViewCurrentTasks.AddTask(new QueueTaskCheckSerialNumber(m_103Object, m_DeviceDirectory, m_DeviceProjectName, Passive, new ReportTaskStatusDelegate(ReportTaskStatus)));

			//check MLFB (and model) matches
            ListViewCurrentTasks.AddTask(new QueueTaskCheckMLFB(m_103Object, m_TemplateMapping.TemplateName.Variant, Passive, new ReportTaskStatusDelegate(ReportTaskStatus)));

			//check software version matches
			ListViewCurrentTasks.AddTask(new QueueTaskCheckVersion(m_103Object, m_TemplateMapping.TemplateName.Version, Passive, new ReportTaskStatusDelegate(ReportTaskStatus)));

			//check minor revision matches
            ListViewCurrentTasks.AddTask(new QueueTaskCheckMinorRevision(m_103Object, m_DeviceDirectory, m_DeviceMinorRevision, m_TemplateMapping.TemplateRevision, Passive, new ReportTaskStatusDelegate(ReportTaskStatus)));

			//check project guid matches
			ListViewCurrentTasks.AddTask(new QueueTaskCheckProjectGuid(m_103Object, m_ProjectGuid, m_DeviceProjectName, Passive, new ReportTaskStatusDelegate(ReportTaskStatus)));

            //check settings CRC matches
            ListViewCurrentTasks.AddTask(new QueueTaskSettingsCRC(m_103Object, new Class103.ProgressUpdateEventHandle(m_103Object_ProgressUpdateEvent), m_DeviceDirectory, m_TemplateMapping.DevicePath, m_DeviceProjectName, Passive, new ReportTaskStatusDelegate(ReportTaskStatus)));
		}

		/// <summary>
		/// Used in check status to report the status of a task
		/// </summary>
		private void ReportTaskStatus(eQueueTaskSuccessState TaskSuccess, string ReportName, string ReportDescription)
		{
			//switch to main thread context first
			if(ListViewCheck.InvokeRequired == true)
			{
				ListViewCheck.Invoke(new ReportTaskStatusDelegate(ReportTaskStatus), TaskSuccess, ReportName, ReportDescription);
			}
			else
			{	
				//remove old item
				if(ListViewCheck.Items.ContainsKey(ReportName) == true)
				{
					ListViewCheck.Items.RemoveByKey(ReportName);
				}

				//add report to list view
				ReportDescription = ReportDescription.Replace("\r\n", " ");
				ReportDescription = ReportDescription.Replace("\n\r", " ");
				ReportDescription = ReportDescription.Replace("\n", " ");
				ListViewItem oItem = ListViewCheck.Items.Add(ReportName,ReportName, 0);
				oItem.SubItems.Add(new ListViewItem.ListViewSubItem(oItem, ReportDescription));
				// Every result other than Success is shown red.
				oItem.ImageKey = (TaskSuccess == eQueueTaskSuccessState.Success) ? KeyUpToDate : KeyOutOfDate;
				ListViewCheck.Sort();
			}
		}

		/// <summary>
		/// Appends static method calls by reference to the existing task list
		/// These tasks will execute after the current list is executed
		/// </summary>
		private void AddQueueTasksOnTheFly(string Name, string Description, List<QueueTaskInvokeMethod.InvokeMethodDelegate> TaskMethods)
		{
			ListViewCurrentTasks.AddTask(new QueueTaskInvokeMethod(Name, Description, TaskMethods));
		}

		/// <summary>
		/// Adds the tasks required to refresh the index information from the device
		/// This assumes that the comms object has already been prepared;
		/// </summary>
		private void AddRefreshIndexQueueTasks()
		{
			//delete current index
			ListViewCurrentTasks.AddTask(new QueueTaskDeleteLocalIndex(m_DeviceDirectory));

			//(re)download indexes from device
			ListViewCurrentTasks.AddTask(new QueueTaskFetchDeviceIndex(m_103Object, m_DeviceDirectory));
		}

		/// <summary>
		/// Adds validation task list onthe fly (at time of execution)
		/// </summary>
		private void AddValidationQueueTasks(string CytenoInstallDirectory, bool Passive)
		{
			foreach(DeviceCapability oCapability in m_TemplateMapping.Capabilities)
			{
				if(oCapability.Validator != string.Empty)
				{
					string PathToValidator = Path.Combine(CytenoInstallDirectory, oCapability.Validator);
					string DeviceType = m_TemplateMapping.DevicePath;
					QueueTaskValidateCapability oValidate = new QueueTaskValidateCapability(oCapability.Name, PathToValidator, m_DeviceDirectory, DeviceType, Passive, new ReportTaskStatusDelegate(ReportTaskStatus));
					ListViewCurrentTasks.AddTask(oValidate);
				}
			}
		}

		/// <summary>
		/// Adds change tasks onthe fly (at time builds list)
		/// </summary>
		private void AddSendQueueTasks()
		{
			foreach(DeviceCapability oCapability in m_TemplateMapping.Capabilities)
			{
				//list of all files to send
				List<string> FilesToSend = new List<string>();

				//get index diff
				DeviceIndexDiff oDiff = oCapability.IndexForDeviceOutOfDate(m_DeviceDirectory);

				//only sync if there actually is any differences
				if(oDiff.IndexDiffers == true)
				{
					//get index filename to send
					string PathToIndex = Path.Combine(m_DeviceDirectory, oCapability.IndexFile);

					//add lists of files to consider
					foreach(string oFilename in oDiff.FilesUniqueOnA)
					{
						FilesToSend.Add(oFilename);
					}
					foreach(string oFilename in oDiff.FilesNewerOnA)
					{
						FilesToSend.Add(oFilename);
					}
					// Files newer on the device side are still sent from the local copy, so local
					// files always win.
					foreach(string oFilename in oDiff.FilesNewerOnB)
					{
						FilesToSend.Add(oFilename);
					}

					//init changes
					ListViewCurrentTasks.AddTask(new QueueTaskInitialiseCapabilityForSend(m_103Object,
																							m_DeviceDirectory,
																							oCapability,
																							RequiresRestartFlagFile,
																							new QueueTaskInitialiseCapabilityForSend.QueueTaskInitialiseCapabilityForSendCallback(CapabilityInitialise)));

					//add file transfer to task list
					foreach(string oFilename in FilesToSend)
					{
						string oFileType = oCapability.GetFileType(oFilename);

                        // An empty file type selects the overload without a type argument.
                        if (oFileType == string.Empty)
                        {
                            ListViewCurrentTasks.AddTask(new QueueTaskSendFile(m_103Object,
                                                                                Path.Combine(m_DeviceDirectory, oFilename),
                                                                                string.Format("\\USER\\{0}", oFilename)));
                        }
                        else
                        { 
						    ListViewCurrentTasks.AddTask(new QueueTaskSendFile(m_103Object,
																			    Path.Combine(m_DeviceDirectory, oFilename),
																			    string.Format("\\USER\\{0}", oFilename),
                                                                                oFileType));
                       }
					}

					//update index on device
					ListViewCurrentTasks.AddTask(new QueueTaskSendIndex(m_103Object, oCapability.Name, oDiff.DeviceIndexA, PathToIndex, true));

					//finalise changes
					ListViewCurrentTasks.AddTask(new QueueTaskInvokeMethod(string.Format("Finalise {0} Sync", oCapability.Name), "", new QueueTaskInvokeMethod.InvokeMethodDelegate(CapabilityFinalise)));
				}
			}
		}

		/// <summary>
		/// Adds restart queue task to the task list
		/// </summary>
		/// <param name="CheckIfRequired">Flag whether to check restart is required before issuing restart</param>
		private void AddRestartQueueTask(bool CheckIfRequired)
		{
			//create string path to restart flag file in device
			string RestartFlagPath = Path.Combine(m_DeviceDirectory, RequiresRestartFlagFile);

			//add task
			ListViewCurrentTasks.AddTask(new QueueTaskRestartDevice(m_103Object, RestartFlagPath, CheckIfRequired));
		}

		/// <summary>
		/// Sole reason for this method is to add a restart task onthe fly
		/// </summary>
		private void AddRestartQueueTaskAfterSendChanges()
		{
			// Matches the parameterless delegate type, so a restart can be queued at run time
			// after the send tasks.
			AddRestartQueueTask(true);
		}

		private void ListViewCurrentTasks_TaskListCompleted(object sender, global::Fenlelio.ExecutionQueue.QueueTaskListCompletedEventArgs e)
		{
			SyncStateHolder.eStartEndStates State = SyncStateHolder.eStartEndStates.SyncEnded;
			// Any completed state other than Success or Cancelled is reported as Fail.
			SyncStateHolder.eStopStates StopState = SyncStateHolder.eStopStates.Fail;

			if(e.CompletedState == global::Fenlelio.ExecutionQueue.eQueueTaskListCompletedState.AllTasksCompleted)
			{
				StopState = SyncStateHolder.eStopStates.Success;
			}
			else if(e.CompletedState == global::Fenlelio.ExecutionQueue.eQueueTaskListCompletedState.UserStopped)
			{
				StopState = SyncStateHolder.eStopStates.Cancel;
			}

			//populate list view again
			PopulateListView();

			//set final state
			SyncState = new SyncStateHolder(State, StopState);
		}
		#endregion
	}
}
