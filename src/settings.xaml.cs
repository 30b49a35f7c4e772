using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ShiftStates = SaiNode.Schema.SD.PersistRole.EnumShiftState;
using Profile = SaiNode.Schema.SD.PersistScript;
using RoleTypes = SaiNode.Schema.SD.PersistRole.EnumRoleType;
using Saitek.DeviceSeeds;
using Saitek.Devices;
using Saitek.ProfileControl;
using Saitek.Helpers;

namespace CTRLR
{
    /// <summary>
    /// Interaction logic for Settings.xaml
    /// </summary>
    public partial class Settings : UserControl
    {
        #region Constants
        /// <summary>
        /// Also the longest wait between requests; the exit event can end the wait sooner.
        /// </summary>
        static readonly int BatteryLevelRequestThreadSleep = 2000;   // Milliseconds between battery requests
        /// <summary>
        /// Copied into the start of each output report. Bytes 1 and 2 are also used to match the
        /// response.
        /// </summary>
        static readonly byte[] BatteryLevelRequest = { 0xff, 0xf1, 0x03 };
        /// <summary>
        /// Expected in byte 0 of a battery response, in place of the request's first byte.
        /// </summary>
        static readonly byte ReceiveIdentifier = 0xf2;
        /// <summary>
        /// Compared with a control's Hid to pick out the D-pad control, and passed to AssignMouse
        /// as its control id.
        /// </summary>
        const uint POV = 0x00010039;
        #endregion

        #region Properties
        /// <summary>
        /// Enables or disables UI controls.
        /// </summary>
        public Boolean IsEnabled
        {
            // Only the inner grid is toggled. This property hides UIElement.IsEnabled, so a call
            // through a base-class reference reaches the UserControl's own flag instead.
            get { return w_settingsGrid.IsEnabled; }
            set { w_settingsGrid.IsEnabled = value; }
        }

        public TorontoDevice Device
        {
            set
            {
                m_device = value;

                // Without a device, Apply is disabled and polling stops. A device enables Apply
                // and starts polling.
                if (m_device == null)
                {
                    w_apply.IsEnabled = false;
                    StopBatteryLevelRequests();
                }
                else
                {
                    w_apply.IsEnabled = true;
                    StartBatteryLevelRequests();
                }
            }
        }
        public Saitek.Branding.Mainstream.Programming ProgrammingReference
        {
            set
            {
                m_programmingReference = value;
            }
        }
        #endregion

        #region Private variables
        TorontoDevice m_device;
        HidDevice m_reportEndpoint;
        HidDeviceReader m_hidReader;
        List<SaiNode.Schema.SD.ControlAxis> m_axisList = new List<SaiNode.Schema.SD.ControlAxis>();
        bool m_ignoreMouseSensivityUpdatesFromProfile;
        Thread m_batteryLevelRequestThread;
        byte[] m_batteryLevelData;
        ManualResetEvent m_exitBatteryLevelRequests = new ManualResetEvent(false);

        Saitek.Branding.Mainstream.Programming m_programmingReference = null;
        Saitek.Helpers.Threading m_threadHelper = new Threading();
        #endregion

        public Settings()
        {
            InitializeComponent();

        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The gauge shows 0 until the first battery report arrives.
            w_battery.Percentage = 0;
            // This can run before ProgrammingReference is set. In that case the grid stays
            // disabled until NewProfileData calls this again.
            CheckAndSetEnabledStatus();
        }

        /// <summary>
        /// Called from Spider after new localized text strings are supplied.
        /// </summary>
        public void ApplyLocalizationStrings()
        {
            w_battery.ApplyLocalizationStrings();
            w_mouseAxesSensitivity.ApplyLocalizationStrings();
            w_mouseAxisAssignment.ApplyLocalizationStrings();
            w_apply.Content = Pr0fileEditorForms.Localize.Apply.ToUpper();
            w_assignPOVLabel.Content = Pr0fileEditorForms.Localize.DPadAssignedAsAMouse;

            UpdatePOVAssignmentText();
            LocalizeMouseAssignment();
        }

        /// <summary>
        /// Spider calls this method after UI has been setup.
        /// </summary>
        public void Initialize()
        {
            // Setup must run before localization. LocalizeMouseAssignment only updates items that
            // SetupMouseAssignment added with empty text.
            SetupMouseAssignment();
            ApplyLocalizationStrings();

            // Register for events
            w_mouseAxesSensitivity.MouseXValueUpdated += new EventHandler(Event_MouseXSensivity_Changed);
            w_mouseAxesSensitivity.MouseYValueUpdated += new EventHandler(Event_MouseYSensivity_Changed);

            Saitek.ProfileEvents.EventsInstance.Events.NewProfileData.Register(Event_NewProfileData);
            Saitek.ProfileEvents.EventsInstance.Events.ControlDataChange.Register(Event_ControlDataChange);
        }

        /// <summary>
        /// Spider calls this method just before UI is is disposed.
        /// </summary>
        public void Uninitialize()
        {
            UninitializeMouseAssignment();
            StopBatteryLevelRequests();

            // Unregister for events 
            w_mouseAxesSensitivity.MouseXValueUpdated -= new EventHandler(Event_MouseXSensivity_Changed);
            w_mouseAxesSensitivity.MouseYValueUpdated -= new EventHandler(Event_MouseYSensivity_Changed);

            Saitek.ProfileEvents.EventsInstance.Events.NewProfileData.Unregister(Event_NewProfileData);
            Saitek.ProfileEvents.EventsInstance.Events.ControlDataChange.Unregister(Event_ControlDataChange);
        }

        #region Mouse Assignment

        void SetupMouseAssignment()
        {
            // With no ControlList, the selectors stay empty and the assignment events are never
            // subscribed. The matching -= in UninitializeMouseAssignment is then a no-op, since
            // removing a handler that was never added does nothing in C#.
            SaiNode.Schema.SD.ControlList ctrlList = Saitek.DeviceSeeds.Seeds.Instance.CurSeed.Controller.FindChildRecursive(SaiNode.Schema.SD.ControlList.StaticTag) as SaiNode.Schema.SD.ControlList;
            if (ctrlList == null)
            {
                return;
            }

            m_axisList.Clear();
            foreach (SaiNode.Schema.SD.NodeControl node in ctrlList)
            {
                FindAndAddAxesToAxisList(node);
            }

            // Add the blank entries
            w_mouseAxisAssignment.AddXAxisItem(0, String.Empty);
            w_mouseAxisAssignment.AddYAxisItem(0, String.Empty);

            // Add the axes with empty text for now. We lookup and set the actual localized strings later on in 
            // LocalizeMouseAssignment call.
            foreach (SaiNode.Schema.SD.ControlAxis axis in m_axisList)
            {
                // The axis Hid is the item id, so SelectedXAxisId and SelectedYAxisId can be
                // compared directly with a control's Hid. Id 0 is kept for the blank entry.
                w_mouseAxisAssignment.AddXAxisItem(axis.Hid, String.Empty);
                w_mouseAxisAssignment.AddYAxisItem(axis.Hid, String.Empty);
            }

            w_mouseAxisAssignment.XAxisAssignmentChanged += new EventHandler(Event_XAxisAssignment_Changed);
            w_mouseAxisAssignment.YAxisAssignmentChanged += new EventHandler(Event_YAxisAssignment_Changed);

        }

        void FindAndAddAxesToAxisList(SaiNode.Schema.SD.NodeControl control)
        {
            if (control == null)
            {
                return;
            }

            // If we have children, the control is a Collection. Keep searching.
            if (control.HasChildren)
            {
                for (int i = 0; i < control.NChildren; ++i)
                {
                    // A child that isn't a NodeControl arrives as null and is stopped by the null
                    // check above.
                    FindAndAddAxesToAxisList(control.GetChild(i) as SaiNode.Schema.SD.NodeControl);
                }

                return;
            }

            // Only leaves are collected; a control that has children is never added itself.
            if (control is SaiNode.Schema.SD.ControlAxis)
            {
                SaiNode.Schema.SD.ControlAxis axis = control as SaiNode.Schema.SD.ControlAxis;

                // Add this item to the list.
                m_axisList.Add(axis);
            }
        }

        void LocalizeMouseAssignment()
        {
            // The id 0 entries added blank in SetupMouseAssignment get their text here.
            w_mouseAxisAssignment.UpdateXAxisItem(0, Pr0fileEditorForms.Localize.NotAssigned);
            w_mouseAxisAssignment.UpdateYAxisItem(0, Pr0fileEditorForms.Localize.NotAssigned);

            foreach (SaiNode.Schema.SD.ControlAxis axis in m_axisList)
            {
                // Search for the controls name and set it.
                var controlName = Pr0fileEditorForms.Localize.ResourceManager.GetString(axis.Name, System.Globalization.CultureInfo.CurrentUICulture);

                // If we don't find one. Get the Name component for the control.
                if (String.IsNullOrEmpty(controlName))
                {
                    controlName = axis.Name;
                }

                w_mouseAxisAssignment.UpdateXAxisItem(axis.Hid, controlName);
                w_mouseAxisAssignment.UpdateYAxisItem(axis.Hid, controlName);
            }

            w_mouseAxisAssignment.ApplyLocalizationStrings();
        }

        void UninitializeMouseAssignment()
        {
            w_mouseAxisAssignment.Clear();
            w_mouseAxisAssignment.XAxisAssignmentChanged -= new EventHandler(Event_XAxisAssignment_Changed);
            w_mouseAxisAssignment.YAxisAssignmentChanged -= new EventHandler(Event_YAxisAssignment_Changed);
        }

        #endregion

        /// <summary>
        /// Update the 'D-Pad assigned as mouse' checkbox text.
        /// </summary>
        void UpdatePOVAssignmentText()
        {
            // IsChecked is only set to true or false here and the XAML box isn't three-state, so
            // .Value is not expected to meet null.
            if (w_assignPOVAsMouseCheckBox.IsChecked.Value == true)
            {
                w_assignPOVAsMouseCheckBox.Content = Pr0fileEditorForms.Localize.Yes;
            }
            else
            {
                w_assignPOVAsMouseCheckBox.Content = Pr0fileEditorForms.Localize.No;
            }
        }

        void CheckAndSetEnabledStatus()
        {
            // The grid is enabled only when a Programming reference exists and it has a selected
            // profile item.
            if (m_programmingReference == null)
            {
                this.IsEnabled = false;
                return;
            }

            if (m_programmingReference.SelectedProfileItem == null)
            {
                this.IsEnabled = false;
                return;
            }

            this.IsEnabled = true;
            return;
        }

        /// <summary>
        /// Called when user assigns or clears an axes from/to a mouse axis.
        /// </summary>
        /// <param name="controlId"></param>
        /// <param name="role"></param>
        void AssignMouse(uint controlId, RoleTypes role)
        {
            // Whatever control holds this role is demoted first, so each role has at most one
            // control. X or Y and POV then exclude each other, and id 0 (the blank entry) leaves
            // only the clearing done.
            UnassignMouse(role);

            switch (role)
            {
                case RoleTypes.ROLE_MOUSE_POV:
                    {
                        // POV can not be assigned with mouse axis. We need to clear any mouse X or Y axis assignment
                        UnassignMouse(RoleTypes.ROLE_MOUSE_X);
                        UnassignMouse(RoleTypes.ROLE_MOUSE_Y);
                        break;
                    }

                case RoleTypes.ROLE_MOUSE_X:
                case RoleTypes.ROLE_MOUSE_Y:
                    {
                        // Mouse X and mouse Y can not be assigned with POV. We need to clear any POV assignment.
                        UnassignMouse(RoleTypes.ROLE_MOUSE_POV);
                        break;
                    }
            }

            if (controlId > 0)
            {
                // When no control has this id, the role stays cleared and nothing is assigned.
                SaiNode.Schema.SD.ControlProgrammable ctrl = ProfileOperations.FindControl(controlId);
                if (ctrl != null)
                {
                    ProfileOperations.SetControlRole(ctrl, role);
                }
            }
        }

        /// <summary>
        /// Called to make sure the profile doesnt have two controls assigned to the same role type
        /// </summary>
        /// <param name="role"></param>
        void UnassignMouse(RoleTypes role)
        {
            // The lookup uses the current shift state, so other shift states are untouched. A
            // control dropped to ROLE_BUTTON is what Event_ControlDataChange reads as an
            // unassignment.
            var ctrlAssignedToRole = ProfileOperations.GetControlAssignedToMouseAxis(ProfileParts.Instance.ShiftState, role);
            if (ctrlAssignedToRole != null)
            {
                ProfileOperations.SetControlRole(ctrlAssignedToRole, RoleTypes.ROLE_BUTTON);
            }
        }

        /// <summary>
        /// Called when a new profile is activated or programmig is started. Updates the UI to show mouse axes assignments.
        /// </summary>
        void UpdateUiWithProfileMouseAssignments()
        {
            // Reset the UI
            w_assignPOVAsMouseCheckBox.IsChecked = false;
            // Everything is reset first so nothing from the previous profile is left showing. The
            // sliders stay disabled unless an assigned control with a mouse node is found below.
            w_mouseAxisAssignment.SelectedXAxisId = 0;
            w_mouseAxisAssignment.SelectedYAxisId = 0;
            w_mouseAxesSensitivity.XAxisValue = 0;
            w_mouseAxesSensitivity.YAxisValue = 0;
            w_mouseAxesSensitivity.DisableXAxis = true;
            w_mouseAxesSensitivity.DisableYAxis = true;

            // Try to find if POV is assigned.
            var ctrl = ProfileOperations.GetControlAssignedToMouseAxis(ProfileParts.Instance.ShiftState, RoleTypes.ROLE_MOUSE_POV);
            // Find the mouse role
            if (ctrl != null && ctrl.Hid == POV)
            {
                // Set the checkbox
                w_assignPOVAsMouseCheckBox.IsChecked = true;

                // See if we have assignment info.
                var mouse = ctrl.FindChild(SaiNode.Schema.SD.Mouse.StaticTag) as SaiNode.Schema.SD.Mouse;
                // Reached only when the control holding the POV role has Hid equal to POV. A POV
                // role on any other control leaves the box unchecked.
                if (mouse != null)
                {
                    // Update the mouse sensitovity sliders.
                    UpdateUiWithMouseAssignments(mouse);

                    // Make sure they are enabled.
                    w_mouseAxesSensitivity.DisableXAxis = false;
                    w_mouseAxesSensitivity.DisableYAxis = false;
                }
            }
            // Always run, since IsChecked was reset above even when no POV assignment exists.
            UpdatePOVAssignmentText();

            ctrl = ProfileOperations.GetControlAssignedToMouseAxis(ProfileParts.Instance.ShiftState, RoleTypes.ROLE_MOUSE_X);
            if (ctrl != null)
            {
                w_mouseAxisAssignment.SelectedXAxisId = ctrl.Hid;

                var mouse = ctrl.FindChild(SaiNode.Schema.SD.MouseX.StaticTag) as SaiNode.Schema.SD.MouseX;
                if (mouse != null)
                {
                    UpdateUiWithMouseSensitivityAssignments(mouse);

                    w_mouseAxesSensitivity.DisableXAxis = false;
                }
            }

            ctrl = ProfileOperations.GetControlAssignedToMouseAxis(ProfileParts.Instance.ShiftState, RoleTypes.ROLE_MOUSE_Y);
            if (ctrl != null)
            {
                w_mouseAxisAssignment.SelectedYAxisId = ctrl.Hid;

                var mouse = ctrl.FindChild(SaiNode.Schema.SD.MouseY.StaticTag) as SaiNode.Schema.SD.MouseY;

                if (mouse != null)
                {
                    UpdateUiWithMouseSensitivityAssignments(mouse);

                    w_mouseAxesSensitivity.DisableYAxis = false;
                }
            }
        }

        /// <summary>
        /// Update POV mouse secsitivity slider values based on values from profile.
        /// </summary>
        /// <param name="mouse"></param>
        void UpdateUiWithMouseAssignments(SaiNode.Schema.SD.Mouse mouse)
        {
            // Also skipped while a slider change is being written into the profile; see
            // Event_MouseXSensivity_Changed.
            if (mouse == null || m_ignoreMouseSensivityUpdatesFromProfile == true)
            {
                return;
            }

            w_mouseAxesSensitivity.XAxisMaximum = mouse.XMax;
            w_mouseAxesSensitivity.XAxisMinimum = mouse.XMin;
            w_mouseAxesSensitivity.XAxisValue = mouse.XSensitivity;

            w_mouseAxesSensitivity.YAxisMaximum = mouse.YMax;
            w_mouseAxesSensitivity.YAxisMinimum = mouse.YMin;
            w_mouseAxesSensitivity.YAxisValue = mouse.YSensitivity;
        }

        /// <summary>
        /// Update X mouse secsitivity slider values based on values from profile.
        /// </summary>
        /// <param name="mouse"></param>
        void UpdateUiWithMouseSensitivityAssignments(SaiNode.Schema.SD.MouseX mouse)
        {
            if (mouse == null || m_ignoreMouseSensivityUpdatesFromProfile == true)
            {
                return;
            }

            w_mouseAxesSensitivity.XAxisMaximum = mouse.Max;
            w_mouseAxesSensitivity.XAxisMinimum = mouse.Min;
            w_mouseAxesSensitivity.XAxisValue = mouse.Sensitivity;
        }

        /// <summary>
        /// Update Y mouse secsitivity slider values based on values from profile.
        /// </summary>
        /// <param name="mouse"></param>
        void UpdateUiWithMouseSensitivityAssignments(SaiNode.Schema.SD.MouseY mouse)
        {

            if (mouse == null || m_ignoreMouseSensivityUpdatesFromProfile == true)
            {
                return;
            }

            w_mouseAxesSensitivity.YAxisMaximum = mouse.Max;
            w_mouseAxesSensitivity.YAxisMinimum = mouse.Min;
            w_mouseAxesSensitivity.YAxisValue = mouse.Sensitivity;
        }

        /// <summary>
        /// User has changed one of the mouse assignment sliders. Update the profile with new settings.
        /// </summary>
        void UpdateProfileWithSensitivitySliderValues()
        {
            // Every change writes both slider values to whichever controls hold the X, Y or POV
            // role. With POV, the one Mouse node takes X and Y from the two sliders together.
            var ctrl = ProfileOperations.GetControlAssignedToMouseAxis(ProfileParts.Instance.ShiftState, RoleTypes.ROLE_MOUSE_X);
            if (ctrl != null)
            {
                var mouse = ctrl.FindChild(SaiNode.Schema.SD.MouseX.StaticTag) as SaiNode.Schema.SD.MouseX;
                if (mouse != null)
                {
                    mouse.SetSensivity(w_mouseAxesSensitivity.XAxisValue);
                }
            }

            ctrl = ProfileOperations.GetControlAssignedToMouseAxis(ProfileParts.Instance.ShiftState, RoleTypes.ROLE_MOUSE_Y);
            if (ctrl != null)
            {
                var mouse = ctrl.FindChild(SaiNode.Schema.SD.MouseY.StaticTag) as SaiNode.Schema.SD.MouseY;
                if (mouse != null)
                {
                    mouse.SetSensivity(w_mouseAxesSensitivity.YAxisValue);
                }
            }

            ctrl = ProfileOperations.GetControlAssignedToMouseAxis(ProfileParts.Instance.ShiftState, RoleTypes.ROLE_MOUSE_POV);
            if (ctrl != null)
            {
                var mouse = ctrl.FindChild(SaiNode.Schema.SD.Mouse.StaticTag) as SaiNode.Schema.SD.Mouse;
                if (mouse != null)
                {
                    mouse.SetXSensivity(w_mouseAxesSensitivity.XAxisValue);
                    mouse.SetYSensivity(w_mouseAxesSensitivity.YAxisValue);
                }
            }
        }

        #region Battery Level

        /// <summary>
        /// Start Battery requests to device.
        /// </summary>
        void StartBatteryLevelRequests()
        {
            // Polling needs the device's Vid, Pid and PortNo to find the endpoint.
            if (m_device == null)
            {
                return; // Not initialized yet.
            }

            DeviceList interfaces = new DeviceList(HidDevice.InterfaceGuid);
            interfaces.EnumerateExistingDevices();

            foreach (Device deviceInterface in interfaces.Devices)
            {
                // Find the HID interface endpoint we need for sending requests and receiving responses.
                if ((deviceInterface.Vid == m_device.Vid) && (deviceInterface.Pid == m_device.Pid) && (deviceInterface.PortNo == m_device.PortNo))
                {
                    HidDevice device;
                    try
                    {

                        device = new HidDevice(deviceInterface.LinkName);
                    }

                    catch   // Not our interface.
                    {
                        continue;
                    }

                    // Only an interface whose output report is 0xa (10) bytes long is kept. Other
                    // interfaces with the same Vid, Pid and PortNo are disposed and the search
                    // goes on.
                    if (device.Capabilities.OutputReportByteLength == 0xa)
                    {
                        // Endpoint found.
                        // Create a buffer to hold the report and copy the request data to it.
                        m_batteryLevelData = new byte[device.Capabilities.OutputReportByteLength];
                        Array.Copy(BatteryLevelRequest, m_batteryLevelData, BatteryLevelRequest.Length);

                        m_reportEndpoint = device;

                        // Create a reader for the battery level reports.
                        m_hidReader = new HidDeviceReader(m_reportEndpoint.LinkName);
                        m_hidReader.HidDataReceived += new EventHandler<HidDataEventArgs>(Event_HidDataReceived);
                        m_hidReader.StartReadThread();

                        // Start the Battery Level Request thread
                        m_batteryLevelRequestThread = new Thread(Thread_BatteryLevelRequests);
                        m_batteryLevelRequestThread.Start();

                        break;
                    }
                    else
                    {
                        device.Dispose();
                        device = null;
                    }
                }
            }
        }

        /// <summary>
        /// Stop battery request
        /// </summary>
        void StopBatteryLevelRequests()
        {
            // The gauge is zeroed first so it reads 0 even when no request thread is running.
            w_battery.Percentage = 0;

            if (m_batteryLevelRequestThread == null)
            {
                return;
            }

            if (m_batteryLevelRequestThread.IsAlive == false)
            {
                return;
            }

            // Signal thread to end, and wait for it so that it has left SetReport and reset the
            // event before the endpoint is disposed or a new request thread starts.
            m_exitBatteryLevelRequests.Set();
            m_batteryLevelRequestThread.Join();

            // Kill HID reader thread
            if (m_hidReader != null)
            {
                // The reader is stopped and disposed before the endpoint its link name came from.
                m_hidReader.StopReadThread();
                m_hidReader.Dispose();
                m_hidReader = null;
            }

            m_reportEndpoint.Dispose();
            m_reportEndpoint = null;
        }

        /// <summary>
        /// Thread loop for battery level requests.
        /// </summary>
        void Thread_BatteryLevelRequests()
        {
            // A background thread doesn't keep the process alive if the stop signal never comes.
            Thread.CurrentThread.IsBackground = true;
            do
            {
                // A request goes out at once on entry. WaitOne then blocks for up to 2000 ms and
                // returns true only when the exit event is set, so the loop sends about 30
                // requests a minute until StopBatteryLevelRequests signals it.
                m_reportEndpoint.SetReport(m_batteryLevelData);
            } while (m_exitBatteryLevelRequests.WaitOne(BatteryLevelRequestThreadSleep) == false);

            // Reset after leaving the loop so that a request thread started later by
            // StartBatteryLevelRequests does not find the event still set and stop after its first
            // request.
            m_exitBatteryLevelRequests.Reset();
        }

        /// <summary>
        /// Handles incoming reports and passes the battery level to the UI thread.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        void Event_HidDataReceived(object sender, HidDataEventArgs args)
        {
            // Make sure we got a response to the right question.
            if (((args.Data.Length) > BatteryLevelRequest.Length) &&
                (args.Data[0] == ReceiveIdentifier) &&
                (args.Data[1] == BatteryLevelRequest[1]) &&
                (args.Data[2] == BatteryLevelRequest[2])
                )
            {
                // This runs on the reader's thread, so the level is handed to the UI thread. The
                // length must exceed 3 so that index 3 exists. Byte 0 must be ReceiveIdentifier,
                // and bytes 1 and 2 must equal the request's bytes 1 and 2. The byte right after
                // them, index BatteryLevelRequest.Length (3), is taken as the percentage.
                m_threadHelper.MakeThreadSafe(UpdateBattery, new object[] { args.Data[BatteryLevelRequest.Length] });
            }
        }

        /// <summary>
        /// Thread safe method for updating Battery Level. Runs on the UI thread.
        /// </summary>
        /// <param name="args"></param>
        void UpdateBattery(object[] args)
        {
            // The array holds a boxed byte, so it must be unboxed as byte. Casting it straight to
            // uint would throw InvalidCastException. A value outside 0–100 is passed to the gauge
            // as is.
            w_battery.Percentage = (byte)args[0];
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// New Profile activated or programming started.
        /// </summary>
        /// <param name="args"></param>
        void Event_NewProfileData(Saitek.CustomArgs.NewProfileDataArgs args)
        {
            CheckAndSetEnabledStatus();
            UpdateUiWithProfileMouseAssignments();
        }

        /// <summary>
        /// Profile data has changed.
        /// </summary>
        /// <param name="args"></param>
        void Event_ControlDataChange(Saitek.CustomArgs.ControlDataChangeArgs args)
        {
            // Check to see if this is a control assignment change.
            if (args.Data is SaiNode.Schema.SD.ControlProgrammable)
            {
                var ctrl = args.Data as SaiNode.Schema.SD.ControlProgrammable;
                // A control going back to ROLE_BUTTON means it lost its mouse role. Any selector
                // or checkbox still showing its Hid is reset to 0 or unchecked.
                if (ctrl.RoleType == RoleTypes.ROLE_BUTTON)
                {
                    // Did we clear out an axis?
                    if (w_mouseAxisAssignment.SelectedXAxisId == ctrl.Hid)
                    {
                        w_mouseAxisAssignment.SelectedXAxisId = 0;

                    }
                    if (w_mouseAxisAssignment.SelectedYAxisId == ctrl.Hid)
                    {
                        w_mouseAxisAssignment.SelectedYAxisId = 0;
                    }

                    // Did we clear a POV assignment
                    if (ctrl.Hid == POV)
                    {
                        w_assignPOVAsMouseCheckBox.IsChecked = false;
                        UpdatePOVAssignmentText();
                    }
                }
            }

            // Is this a Mouse axes update
            if (args.Data is SaiNode.Schema.SD.Mouse)
            {
                var mouse = args.Data as SaiNode.Schema.SD.Mouse;
                var ctrl = mouse.Parent as SaiNode.Schema.SD.ControlProgrammable;
                // The POV box is checked only while the parent control still holds the POV role; a
                // Mouse node on another control is ignored.
                if (ctrl != null && ctrl.RoleType == RoleTypes.ROLE_MOUSE_POV)
                {
                    // Set the checkbox
                    w_assignPOVAsMouseCheckBox.IsChecked = true;
                    UpdatePOVAssignmentText();

                    UpdateUiWithMouseAssignments(mouse);
                }
            }

            // Is this a Mouse X axes update
            if (args.Data is SaiNode.Schema.SD.MouseX)
            {
                var mouse = args.Data as SaiNode.Schema.SD.MouseX;
                var ctrl = mouse.Parent as SaiNode.Schema.SD.ControlProgrammable;
                if (ctrl != null && ctrl.RoleType == RoleTypes.ROLE_MOUSE_X)
                {
                    w_mouseAxisAssignment.SelectedXAxisId = ctrl.Hid;
                    UpdateUiWithMouseSensitivityAssignments(mouse);
                }
            }

            // Is this a Mouse Y axes update
            if (args.Data is SaiNode.Schema.SD.MouseY)
            {
                var mouse = args.Data as SaiNode.Schema.SD.MouseY;
                var ctrl = mouse.Parent as SaiNode.Schema.SD.ControlProgrammable;
                if (ctrl != null && ctrl.RoleType == RoleTypes.ROLE_MOUSE_Y)
                {
                    w_mouseAxisAssignment.SelectedYAxisId = ctrl.Hid;
                    UpdateUiWithMouseSensitivityAssignments(mouse);
                }
            }

            // If no assignment has been made, disable the sliders . Otherwise enable sliders.
            if (w_mouseAxisAssignment.SelectedXAxisId == 0 && w_assignPOVAsMouseCheckBox.IsChecked.Value == false)
            {
                // A checked POV box keeps both sliders enabled even with no axis selected, because
                // the POV Mouse node carries both X and Y sensitivity.
                w_mouseAxesSensitivity.DisableXAxis = true;
            }
            else
            {
                w_mouseAxesSensitivity.DisableXAxis = false;
            }

            // Same as above for y axis.
            if (w_mouseAxisAssignment.SelectedYAxisId == 0 && w_assignPOVAsMouseCheckBox.IsChecked.Value == false)
            {
                w_mouseAxesSensitivity.DisableYAxis = true;
            }
            else
            {
                w_mouseAxesSensitivity.DisableYAxis = false;
            }
        }

        void Event_XAxisAssignment_Changed(object sender, EventArgs args)
        {
            AssignMouse(w_mouseAxisAssignment.SelectedXAxisId, RoleTypes.ROLE_MOUSE_X);
        }

        void Event_YAxisAssignment_Changed(object sender, EventArgs args)
        {
            AssignMouse(w_mouseAxisAssignment.SelectedYAxisId, RoleTypes.ROLE_MOUSE_Y);
        }

        /// <summary>
        /// User has checked or unchecked the 'Assign POV as mouse' option.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Event_AssignPOV_Clicked(object sender, RoutedEventArgs e)
        {
            if (w_assignPOVAsMouseCheckBox.IsChecked.Value == true)
            {
                // The D-pad control is assigned by its Hid. Unchecking passes 0, which clears the
                // POV role and assigns nothing.
                AssignMouse(POV, RoleTypes.ROLE_MOUSE_POV);
            }
            else
            {
                AssignMouse(0, RoleTypes.ROLE_MOUSE_POV);
            }
        }

        void Event_MouseXSensivity_Changed(object sender, EventArgs e)
        {
            // While the sliders are written into the profile, the UpdateUiWith... methods return
            // early. If that write raises ControlDataChange synchronously, the profile values are
            // not pushed back into the sliders mid-drag.
            m_ignoreMouseSensivityUpdatesFromProfile = true;
            UpdateProfileWithSensitivitySliderValues();
            m_ignoreMouseSensivityUpdatesFromProfile = false;

        }

        void Event_MouseYSensivity_Changed(object sender, EventArgs e)
        {
            m_ignoreMouseSensivityUpdatesFromProfile = true;
            UpdateProfileWithSensitivitySliderValues();
            m_ignoreMouseSensivityUpdatesFromProfile = false;
        }

        /// <summary>
        /// User has requested programming. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Event_Apply_Click(object sender, RoutedEventArgs e)
        {
            // This only broadcasts the activate command; the panel itself writes nothing to the
            // device here.
            Saitek.ProfileEvents.EventsInstance.Events.Command_ActivateProfile.Broadcast(new Saitek.CustomArgs.NoArgs());
        }
        #endregion
    }
}
