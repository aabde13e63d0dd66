using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.Core;
using Fenvevo.Device.Applications.CommonDeviceProperties;
using Fenvevo.Device.Applications.DeviceFaxLogNotifications;
using Fenvevo.Device.Controller.DeviceFaxNotificationsController;
using Fenvevo.Device.Controllers.DocumentBoxController;
using Fenvevo.Device.Controllers.DocumentBoxController.ValueObjects;
using Fenvevo.Device.Data.DeviceInfoData;
using Fenvevo.Device.Services.DeviceConnection;
using Fenvevo.Device.Services.DeviceConnection.ValueObjects;
using Fenvevo.Device.Services.DeviceSettings;
using log4net;

namespace Fenvevo.Device.Applications.DeviceFaxNotifications
{
    public class DeviceNotifications : Form
    {
        internal static log4net.ILog logger = log4net.LogManager.GetLogger("remotefax.log");

        private readonly UIController controller;

        private Form toCenterWith = null;

        public Fenvevo.Device.Controllers.DocumentBoxController.ValueObjects.BoxListValue faxBoxValues;
        private System.Windows.Forms.Label lblNotificationSettings;
        private System.Windows.Forms.Label lblNotificationsEnable;
        private System.Windows.Forms.RadioButton rbNotifOff;
        private System.Windows.Forms.RadioButton rbNotifOn;
        private System.Windows.Forms.Label lblReceiveNotificationFor;
        private System.Windows.Forms.CheckBox cbPrintOut;
        private System.Windows.Forms.CheckBox cbFaxBox;
        private System.Windows.Forms.CheckBox cbFaxMemRX;
        public System.Windows.Forms.Panel panelFooter;
        private System.Windows.Forms.Label lblNewFaxReceived;
        public System.Windows.Forms.Button buttonCancel;
        public System.Windows.Forms.Button buttonSave;
        public System.Windows.Forms.Button DontLocalizebutton1;
        public System.Windows.Forms.Button DontLocalizebutton2;
        public System.Windows.Forms.Button DontLocalizebutton3;
        private ComboBoxExt cbBoxName;
        private System.Windows.Forms.Label lblBoxName;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        public string faxBoxNumber = "";
        public string faxBoxName = "";
        private System.Windows.Forms.Label lblBoxPassword;
        private PasswordTextBox txtBoxPassword;
        private System.Windows.Forms.ToolTip toolTip1;
        public bool isPasswordRequired = false;
        public bool isGlobalPasswordCorrect = false;

        public string userLoginName = "";
        public string userPassword = "";
        public UserLevelType userLevel = UserLevelType.GENERAL;

        public DeviceNotifications()
        {
            InitializeComponent();
            initializeNotifyIconWithDummy();
        }

        public DeviceNotifications(UIController controller, string dialogKey)
        {

            InitializeComponent();

            this.controller = controller;


            getFaxBoxDetails();

            getUserLoginDetails();

            CheckSupportedFAXTypes();

            UpdateControlStates();

            RenderPropertyValue();

            hideTestButton();

            updatePasswordBasedOnBoxOwner();



            this.BackColor = ColorTranslator.FromHtml("#F2F2F2");


        } //end main

        public Form ToCenterWith
        {
            get
            {
                return toCenterWith;
            }
            set
            {
                toCenterWith = value;
            }
        }


        // Get deviceLogin & Access level
        public void getUserLoginDetails()
        {
            //FAX BOX
            if (isSupportedFAXBOX())
            {
                DeviceConnection conn = DeviceConnection.Instance;
                ConnectionInfo connInfo = conn.GetPrimaryConnection(controller.DeviceId);
                userLoginName = connInfo.Login.UserAccessLogin;
                userPassword = connInfo.Login.UserAccessPassword;

                userLevel = controller.GetCurrentUserAccess(userLoginName, userPassword);
            }
        }


        public void initializeNotifyIconWithDummy()
        {
            NotifyIcon notifyIcon = new NotifyIcon();

            notifyIcon.Icon = SystemIcons.Information;
            notifyIcon.Visible = true;
            notifyIcon.ShowBalloonTip(5000, ResourceService.GetString("titleBalloon"), ResourceService.GetString("status_starting_workbench"), ToolTipIcon.Info);
            notifyIcon.Visible = false;
            notifyIcon.Dispose();

        }



        private void buttonSave_Click(object sender, EventArgs e)
        {
            try
            {
                if (!File.Exists(controller.path + controller.filename))
                {
                    //New

                    //If Input validation
                    if (updateSelectedFaxBox())
                    {

                        // If FAX Box Password is correct
                        if (isPasswordCorrect())
                        {
                            controller.createXML(isNotificationSettingEnabled(), cbPrintOut.Checked, cbFaxBox.Checked, cbFaxMemRX.Checked, faxBoxNumber, faxBoxName, txtBoxPassword.Text);

                            this.Close();
                            return;
                        }
                        else
                        {

                            if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                            {

                                MessageBox.Show(ResourceService.GetString("mes_error_wrong_password"), this.Text,
                                     MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1,
                                     MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                            }
                            else
                                MessageBox.Show(ResourceService.GetString("mes_error_wrong_password"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                            txtBoxPassword.Text = string.Empty;
                            txtBoxPassword.Focus();


                            //Fail..Do not close
                        }



                    }
                    else
                    {
                        //A box must be selected
                        DialogResult error = MessageBox.Show(ResourceService.GetString("msg_invalid_inputs"), ResourceService.GetString("caption_error"), MessageBoxButtons.OK);

                        if (error == DialogResult.OK)
                        {

                            LoadingWindow UpdateSelectedBoxWindow = new LoadingWindow();
                            UpdateSelectedBoxWindow.ProcessParamsDelegate = refreshBoxNameThread;
                            UpdateSelectedBoxWindow.DisableCancelButton = true;
                            UpdateSelectedBoxWindow.SetWindowCaption(LocalizeManager.GetLocalized("CpPleaseWait"));
                            UpdateSelectedBoxWindow.SetHeaderText(LocalizeManager.GetLocalized("progress_processing"));
                            UpdateSelectedBoxWindow.ShowDialog();

                        }




                    }



                    //Fail .. Do not Close



                }
                else
                {
                    //Modify

                    //If Input validation
                    if (updateSelectedFaxBox())
                    {

                        // If FAX Box Password is correct
                        if (isPasswordCorrect())
                        {



                            updateDeviceNotificationsSettings();

                            this.Close();
                            return;
                        }
                        else
                        {
                            if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                            {
                                MessageBox.Show(ResourceService.GetString("mes_error_wrong_password"), this.Text,
                                       MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1,
                                       MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                            }
                            else
                                MessageBox.Show(ResourceService.GetString("mes_error_wrong_password"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                            txtBoxPassword.Text = string.Empty;
                            txtBoxPassword.Focus();
                            //Fail..Do not close
                        }


                    }
                    else
                    {
                        //A box must be selected
                        DialogResult error = MessageBox.Show(ResourceService.GetString("msg_invalid_inputs"), ResourceService.GetString("caption_error"), MessageBoxButtons.OK);

                        if (error == DialogResult.OK)
                        {

                            LoadingWindow UpdateSelectedBoxWindow = new LoadingWindow();
                            UpdateSelectedBoxWindow.ProcessParamsDelegate = refreshBoxNameThread;
                            UpdateSelectedBoxWindow.DisableCancelButton = true;
                            UpdateSelectedBoxWindow.SetWindowCaption(LocalizeManager.GetLocalized("CpPleaseWait"));
                            UpdateSelectedBoxWindow.SetHeaderText(LocalizeManager.GetLocalized("progress_processing"));
                            UpdateSelectedBoxWindow.ShowDialog();


                        }


                    }



                    //Fail .. Do not Close







                }//End Save XML



            }
            catch (Exception ex)
            {
                if (ex.InnerException != null && ex.InnerException.Message.Contains("Unable to connect to the remote server"))
                {
                    MessageBox.Show(String.Format(ResourceService.GetString("mes_error_connection"), new object[] { }));

                }
                else
                    MessageBox.Show(String.Format(ResourceService.GetString("error_in_operation"), this.Text), ResourceService.GetString("caption_error"), MessageBoxButtons.OK, MessageBoxIcon.Error);



            } //end try

        }


        public void RenderPropertyValue()
        {
            if (File.Exists(controller.path + controller.filename)) //modify
            {
                if (checkIfExistingDeviceID())
                {
                    Dictionary<string, string> dictionary = controller.readFromXML();

                    //boolean value result
                    setNotificationSetting(Boolean.Parse(dictionary[controller.notificationSettingnode]));

                    //boolean true/false check
                    cbPrintOut.Checked = Boolean.Parse(dictionary[controller.printOutEnablednode]);
                    cbFaxBox.Checked = Boolean.Parse(dictionary[controller.FAXboxEnablednode]);
                    cbFaxMemRX.Checked = Boolean.Parse(dictionary[controller.FaxRXEnablednode]);

                    //ComboBox retrieval
                    cbBoxName.Text = dictionary[controller.FAXboxNamenode];
                    txtBoxPassword.Text = dictionary[controller.FAXboxPasswordnode];

                }

            }//End Modify




        } //end write method


        public void updateDeviceNotificationsSettings()
        {

            if (checkIfExistingDeviceID())
            {
                controller.updateModifyExisting(isNotificationSettingEnabled(), cbPrintOut.Checked, cbFaxBox.Checked, cbFaxMemRX.Checked, faxBoxNumber, faxBoxName, txtBoxPassword.Text);
            }
            else
            {
                controller.updateAppend(isNotificationSettingEnabled(), cbPrintOut.Checked, cbFaxBox.Checked, cbFaxMemRX.Checked, faxBoxNumber, faxBoxName, txtBoxPassword.Text);
            }

        }


        public bool checkIfExistingDeviceID()
        {
            return controller.checkifExisting();


        }

        public void DeleteDevice()
        {
            controller.deleteDevice();
        }

        public bool isNotificationSettingEnabled()
        {
            if (rbNotifOn.Checked)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void setNotificationSetting(bool result)
        {

            if (result)
            {
                rbNotifOn.Checked = true;

            }
            else
            {
                rbNotifOn.Checked = false;

            }

        } //end setNotificationSetting method



        //Click Cancel
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Form.ActiveForm.Close();

        }

        //Turn On Notification RadioBox Clicked
        private void rbNotifOn_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControlStates();

            updatePasswordBasedOnBoxOwner();
        }


        //Turn Off Notification RadioBox Clicked
        private void rbNotifOff_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControlStates();

            updatePasswordBasedOnBoxOwner();
            clearSettingsOnOff();    //Fax Box, Print Out, Fax RX selection clear


        }

        //Checked Change FAX BOX
        private void cbFaxBox_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControlStates();

            updatePasswordBasedOnBoxOwner();
        }


        //FAX BOX Dropdown SourceIndex Changed
        private void cbBoxName_SelectedIndexChanged(object sender, EventArgs e)
        {
            updatePasswordBasedOnBoxOwner();
        }



        private void cbBoxName_DrawItem(object sender, DrawItemEventArgs e)
        {
            //e.Index == -1: MouseOver comboBox & has no data
            if (e.Index < 0)
            {
                return;
            }

            string name = cbBoxName.GetItemText(cbBoxName.Items[e.Index]);

            e.DrawBackground();

            using (SolidBrush brush = new SolidBrush(e.ForeColor))
            {
                e.Graphics.DrawString(name, e.Font, brush, e.Bounds);
            }

            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                this.toolTip1.Show(name, this.cbBoxName, e.Bounds.Right, e.Bounds.Bottom, 3000);
            }

            e.DrawFocusRectangle();

        }


        private void cbBoxName_DropDownClosed(object sender, EventArgs e)
        {
            toolTip1.Hide(cbBoxName);

        }


        private void cbBoxName_MouseLeave(object sender, EventArgs e)
        {
            toolTip1.Hide(cbBoxName);

        }

        private void DeviceNotifications_Click(object sender, EventArgs e)
        {
            toolTip1.Hide(cbBoxName);
        }

        private void DeviceNotifications_Leave(object sender, EventArgs e)
        {
            toolTip1.Hide(cbBoxName);
        }


        private void DeviceNotifications_Activated(object sender, EventArgs e)
        {
            this.lblNotificationSettings.Focus();

        }

        private void DeviceNotifications_SizeChanged(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Normal)
            {
                this.lblNotificationSettings.Focus();
            }


        }


        //Control status update: enabled/disabled
        private void UpdateControlStates()
        {
            if (!rbNotifOn.Checked)
            {

                lblReceiveNotificationFor.Enabled = cbPrintOut.Enabled = cbFaxBox.Enabled = cbFaxMemRX.Enabled = false;


                lblBoxName.Enabled = false;
                cbBoxName.Enabled = false;
                cbBoxName.ForeColor = Color.Gray;

                txtBoxPassword.Enabled = false;
                lblBoxPassword.Enabled = false;



            }
            else
            {

                lblReceiveNotificationFor.Enabled = cbPrintOut.Enabled = true;






                if (!controller.isFAXMemoryRXSupported)
                //1) if not supported
                {
                    //Always showing
                    cbFaxMemRX.Enabled = false;
                    cbFaxMemRX.Checked = false;

                }
                else
                    //2) if supported
                    cbFaxMemRX.Enabled = true;




                if (isSupportedFAXBOX())
                //A) Supported
                {

                    cbFaxBox.Enabled = true;

                    if (!cbFaxBox.Checked)
                    {
                        lblBoxName.Enabled = false;
                        cbBoxName.Enabled = false;
                        cbBoxName.ForeColor = Color.Gray;


                        txtBoxPassword.Enabled = false;
                        lblBoxPassword.Enabled = false;
                    }
                    else
                    {
                        lblBoxName.Enabled = true;
                        cbBoxName.Enabled = true;
                        cbBoxName.ForeColor = Color.Black;


                        txtBoxPassword.Enabled = true;
                        lblBoxPassword.Enabled = true;
                    }



                    //1)No Box
                    if (faxBoxValues.Boxes.Count == 0)
                    {
                        cbFaxBox.Checked = false;
                        cbFaxBox.Enabled = false;
                        cbBoxName.Enabled = false;
                        cbBoxName.ForeColor = Color.Gray;
                        lblBoxName.Enabled = false;


                        txtBoxPassword.Enabled = false;
                        lblBoxPassword.Enabled = false;

                    }//end no box

                }





                else
                {
                    cbFaxBox.Checked = false;
                    cbFaxBox.Enabled = false;
                    lblBoxName.Enabled = false;
                    cbBoxName.Enabled = false;
                    cbBoxName.Text = string.Empty;
                    cbBoxName.ForeColor = Color.Gray;


                    txtBoxPassword.Enabled = false;
                    lblBoxPassword.Enabled = false;


                    if (!controller.isFAXMemoryRXSupported)
                    //1) if not supported
                    {
                        //Always showing
                        cbFaxMemRX.Enabled = false;
                        cbFaxMemRX.Checked = false;

                    }
                    else
                        //2) if supported
                        cbFaxMemRX.Enabled = true;

                }//end notsupportedfaxbox


            }
        }

        //Get real BoxNumber and BoxName
        public void getFaxBoxDetails()
        {

            //FAX BOX
            if (isSupportedFAXBOX())
            {

                faxBoxValues = controller.getFaxBoxList();


                List<String> boxNames = new List<string>();
                foreach (BoxValue box in faxBoxValues.Boxes)
                {
                    boxNames.Add(box.BoxName);
                }

                cbBoxName.DataSource = boxNames;

                if (faxBoxValues.Boxes.Count == 0)//No fax Box
                {
                    cbFaxBox.Checked = false;
                    cbFaxBox.Enabled = false;
                    cbBoxName.Enabled = false;
                    cbBoxName.ForeColor = Color.Gray;
                    lblBoxName.Enabled = false;

                    txtBoxPassword.Enabled = false;
                    lblBoxPassword.Enabled = false;

                }//end no box

            }//end fax box

        }

        public void CheckSupportedFAXTypes()
        {
            // Sub Address BOX 
            if (controller.isSubAddressEnable)
            {
                cbFaxBox.Text = ResourceService.GetString("subaddress_box");
            }

            // Fax Mem RX

            if (!controller.isFAXMemoryRXSupported) //Not Supported
            {

                cbFaxMemRX.Enabled = false;
                cbFaxMemRX.Checked = false; //Always False

            }

        }


        public bool isSupportedFAXBOX()
        {

            String targetModelName = DeviceInfoMemoryDB.GetCorrectModelName(controller.DeviceId);

            return DocumentBoxController.CheckSupportedModel(targetModelName);
        }



        //Input validation
        //If not all inputs are selected, then do not close the window
        public bool updateSelectedFaxBox()
        {

            bool isInputValid = false;

            faxBoxNumber = "";

            if (isSupportedFAXBOX() && cbFaxBox.Checked
                && rbNotifOn.Checked)
            {

                //Start progress bar
                LoadingWindow UpdateSelectedBoxWindow = new LoadingWindow();
                UpdateSelectedBoxWindow.ProcessParamsDelegate = updateSelectedBoxThread;
                UpdateSelectedBoxWindow.DisableCancelButton = true;
                UpdateSelectedBoxWindow.SetWindowCaption(LocalizeManager.GetLocalized("CpPleaseWait"));
                UpdateSelectedBoxWindow.SetHeaderText(LocalizeManager.GetLocalized("CpSaveProps") + "...");
                UpdateSelectedBoxWindow.ShowDialog();



                foreach (BoxValue box in faxBoxValues.Boxes)
                {
                    if (cbBoxName.SelectedItem.Equals(box.BoxName))
                    {
                        //Always string casting
                        faxBoxNumber = box.BoxNumber.ToString();
                        faxBoxName = box.BoxName;
                        isInputValid = true;
                    }



                }//end


                //Check No Existing FAX BOX
                if (faxBoxValues.Boxes.Count == 0)
                {
                    isInputValid = true;

                }

            }//The input is allowed only if one fax box must be selected
            else
            {
                isInputValid = true;
            }


            return isInputValid;

        } //end updateSelectedFaxBox

        //Call before: Save buttonclick

        public bool isPasswordCorrect()
        {
            bool isPasswordCorrect = false;

            if (isSupportedFAXBOX() && cbFaxBox.Checked
               && rbNotifOn.Checked)
            {

                if (faxBoxValues.Boxes.Count > 0)
                {

                    LoadingWindow UpdateSelectedBoxWindow = new LoadingWindow();
                    UpdateSelectedBoxWindow.ProcessParamsDelegate = isPasswordCorrectThread;
                    UpdateSelectedBoxWindow.DisableCancelButton = true;
                    UpdateSelectedBoxWindow.SetWindowCaption(LocalizeManager.GetLocalized("CpPleaseWait"));
                    UpdateSelectedBoxWindow.SetHeaderText(LocalizeManager.GetLocalized("CpSaveProps") + "...");
                    UpdateSelectedBoxWindow.ShowDialog();


                    isPasswordCorrect = isGlobalPasswordCorrect;

                }

                if (faxBoxValues.Boxes.Count == 0)
                {
                    isPasswordCorrect = true;

                }



            }
            else
            {
                isPasswordCorrect = true;

            }




            return isPasswordCorrect;

        }//end isPasswordCorrect





        //Call free fax box path testing
        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                NotificationsController notificationsController = new NotificationsController(this.controller.DeviceId);

                if (!notificationsController.isThereANewPrintLogSNMP())
                {

                    NotifyIcon notifyIcn = new NotifyIcon();
                    notifyIcn.BalloonTipClosed += delegate { notifyIcn.Dispose(); };
                    notifyIcn.BalloonTipClicked += delegate { notifyIcn.Dispose(); };


                    notifyIcn.Visible = true;
                    notifyIcn.Icon = SystemIcons.Information;
                    notifyIcn.ShowBalloonTip(10000, ResourceService.GetString("titleBalloon"), String.Format(ResourceService.GetString("notif_messageBalloon"), notificationsController.realModelName, notificationsController.ipAddress, notificationsController.hostname) + Environment.NewLine + String.Format(ResourceService.GetString("notif_bodywithdetailsBalloon"), ResourceService.GetString("printout_str")), ToolTipIcon.Info);


                }

            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());
            }
        }

        //Call testing fax box
        private void button2_Click(object sender, EventArgs e)
        {
            try
            {
                NotificationsController notificationsController = new NotificationsController(this.controller.DeviceId, "faxbox_str");


                if (notificationsController.isThereANewFaxBox())
                {
                    NotifyIcon notifyIcn = new NotifyIcon();
                    notifyIcn.BalloonTipClosed += delegate { notifyIcn.Dispose(); };
                    notifyIcn.BalloonTipClicked += delegate { notifyIcn.Dispose(); };

                    //New balloon

                    notifyIcn.Icon = SystemIcons.Information;
                    notifyIcn.Visible = true;
                    notifyIcn.ShowBalloonTip(5000, ResourceService.GetString("titleBalloon"), String.Format(ResourceService.GetString("notif_messageBalloon"), notificationsController.realModelName, notificationsController.ipAddress, notificationsController.hostname) + Environment.NewLine + String.Format(ResourceService.GetString("notif_bodywithdetailsBalloon"), ResourceService.GetString("faxbox_str")), ToolTipIcon.Info);

                }

            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.ToString());


            }
        }

        //Save TIFF
        private void button3_Click(object sender, EventArgs e)
        {
            FaxLog log = new FaxLog();




        }






        public void hideTestButton()
        {
            DontLocalizebutton1.Enabled = false;
            DontLocalizebutton1.Visible = false;

            DontLocalizebutton2.Enabled = false;
            DontLocalizebutton2.Visible = false;

            DontLocalizebutton3.Enabled = false;
            DontLocalizebutton3.Visible = false;
        }







        //<Multithread START >
        /// <summary>
        /// Used to call from ProgressWindow
        /// </summary>
        public void updateSelectedBoxThread(IProgressSender sender, object[] param)
        {
            try
            {
                faxBoxValues = controller.getFaxBoxList();
                sender.Result = true;

                if ((bool)sender.Result)
                {
                    sender.ThreadFinished();
                    sender.CloseProgress();
                }

            }
            catch (Exception)
            {
                MessageBox.Show(LocalizeManager.GetLocalized("mes_error_connection"), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }




        /// <summary>
        /// Used to call from this class
        /// </summary>
        public void refreshBoxNameThread(IProgressSender sender, object[] param)
        {
            try
            {
                getFaxBoxDetails();
                sender.Result = true;

                if ((bool)sender.Result)
                {
                    sender.ThreadFinished();
                    sender.CloseProgress();
                }

            }
            catch (Exception)
            {
                MessageBox.Show(LocalizeManager.GetLocalized("mes_error_connection"), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Used to call from ProgressWindow
        /// </summary>
        public void isPasswordCorrectThread(IProgressSender sender, object[] param)
        {
            try
            {
                DocumentListValue docList = new DocumentListValue();
                RESULT_CODE_TYPE result = GetDocumentList(BoxKind.FAX, Convert.ToInt32(faxBoxNumber), txtBoxPassword.Text, ref docList);


                if (result == RESULT_CODE_TYPE.SUCCEED)
                {
                    isGlobalPasswordCorrect = true;

                }
                else
                    isGlobalPasswordCorrect = false;


                sender.Result = true;

                if ((bool)sender.Result)
                {
                    sender.ThreadFinished();
                    sender.CloseProgress();
                }

            }
            catch (Exception)
            {
                MessageBox.Show(LocalizeManager.GetLocalized("mes_error_connection"), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }
        }

        //</Multithread END>




        //Control of password textbox based on Box owner
        public void updatePasswordBasedOnBoxOwner()
        {
            //Execute only when FAXBox enabled
            if (isSupportedFAXBOX() && cbFaxBox.Checked && rbNotifOn.Checked)
            {

                if (faxBoxValues.Boxes.Count > 0)
                {
                    foreach (BoxValue box in faxBoxValues.Boxes)
                    {
                        if (cbBoxName.SelectedItem.Equals(box.BoxName))
                        {

                            //FAX BOX Public
                            if (box.BoxPermission == BoxSecurity.PUBLIC)
                            {

                                if (userLevel == UserLevelType.ADMINISTRATOR
                                    || userLevel == UserLevelType.GENERAL)
                                {
                                    //Password Required? Enter Correct Password
                                    if (box.BoxPasswordRequired == PasswordRequired.REQUIRED)
                                    {
                                        txtBoxPassword.Enabled = true;
                                        isPasswordRequired = true;
                                    }
                                    else
                                    {
                                        txtBoxPassword.Enabled = false;
                                        isPasswordRequired = false;
                                        txtBoxPassword.Text = string.Empty;
                                    }
                                }

                                if (userLevel == UserLevelType.AUTHORIZED)
                                {
                                    //Reply from MFP: Can be null value
                                    try
                                    {
                                        //FAXBOX owner
                                        if (box.BoxOwner.Equals(userLoginName))
                                        {
                                            txtBoxPassword.Enabled = false;
                                            txtBoxPassword.Text = string.Empty;
                                        }

                                    }
                                    catch
                                    {
                                        //Password Required? Enter Correct Password
                                        if (box.BoxPasswordRequired == PasswordRequired.REQUIRED)
                                        {
                                            txtBoxPassword.Enabled = true;
                                            isPasswordRequired = true;
                                        }
                                        else
                                        {
                                            txtBoxPassword.Enabled = false;
                                            isPasswordRequired = false;
                                            txtBoxPassword.Text = string.Empty;
                                        }
                                    }

                                }//end AUTHORIZE


                            }//end PUBLIC
                            else
                            {
                                //Password Required? Enter Correct Password
                                if (box.BoxPasswordRequired == PasswordRequired.REQUIRED)
                                {
                                    txtBoxPassword.Enabled = true;
                                    isPasswordRequired = true;
                                }
                                else
                                {
                                    txtBoxPassword.Enabled = false;
                                    isPasswordRequired = false;
                                    txtBoxPassword.Text = string.Empty;
                                }


                            } //end Private Fax Box




                        } //End compareTo the one we want

                    }//End foreach(boxValues), BoxProperty will be updated if BoxName is same
                }//End NullCheck

            }


        }//end checkOwner





        public void clearSettingsOnOff()
        {

            cbPrintOut.Checked = false;
            cbFaxBox.Checked = false;
            cbFaxMemRX.Checked = false;
        }


        public RESULT_CODE_TYPE GetDocumentList(BoxKind boxType, int boxNumber, string boxPassword, ref DocumentListValue docList)
        {
            RESULT_CODE_TYPE ret = RESULT_CODE_TYPE.SUCCEED;

            // --- Set wait cursor -----------------------
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                try
                {
                    docList = controller.getFAXBOXDocList(boxType, boxNumber.ToString(), boxPassword);
                }
                catch (Fenvevo.Core.Adaptors.Soap.SoapClientException)
                {
                    ret = RESULT_CODE_TYPE.COMMUNICATIONERROR;
                }
                catch (Exception)
                {
                    ret = RESULT_CODE_TYPE.COMMUNICATIONERROR;
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return ret;
        }//end method

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceNotifications));
            this.lblNotificationSettings = new System.Windows.Forms.Label();
            this.lblNotificationsEnable = new System.Windows.Forms.Label();
            this.rbNotifOff = new System.Windows.Forms.RadioButton();
            this.rbNotifOn = new System.Windows.Forms.RadioButton();
            this.lblReceiveNotificationFor = new System.Windows.Forms.Label();
            this.cbPrintOut = new System.Windows.Forms.CheckBox();
            this.cbFaxBox = new System.Windows.Forms.CheckBox();
            this.cbFaxMemRX = new System.Windows.Forms.CheckBox();
            this.panelFooter = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.lblNewFaxReceived = new System.Windows.Forms.Label();
            this.DontLocalizebutton1 = new System.Windows.Forms.Button();
            this.DontLocalizebutton2 = new System.Windows.Forms.Button();
            this.DontLocalizebutton3 = new System.Windows.Forms.Button();
            this.lblBoxName = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.lblBoxPassword = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.txtBoxPassword = new Fenvevo.Device.Applications.CommonDeviceProperties.PasswordTextBox();
            this.cbBoxName = new Fenvevo.Device.Applications.CommonDeviceProperties.ComboBoxExt();
            this.panelFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // lblNotificationSettings
            // 
            resources.ApplyResources(this.lblNotificationSettings, "lblNotificationSettings");
            this.lblNotificationSettings.Name = "lblNotificationSettings";
            // 
            // lblNotificationsEnable
            // 
            resources.ApplyResources(this.lblNotificationsEnable, "lblNotificationsEnable");
            this.lblNotificationsEnable.Name = "lblNotificationsEnable";
            // 
            // rbNotifOff
            // 
            resources.ApplyResources(this.rbNotifOff, "rbNotifOff");
            this.rbNotifOff.Checked = true;
            this.rbNotifOff.Name = "rbNotifOff";
            this.rbNotifOff.TabStop = true;
            this.rbNotifOff.Tag = "Off";
            this.rbNotifOff.UseVisualStyleBackColor = true;
            this.rbNotifOff.CheckedChanged += new System.EventHandler(this.rbNotifOff_CheckedChanged);
            // 
            // rbNotifOn
            // 
            resources.ApplyResources(this.rbNotifOn, "rbNotifOn");
            this.rbNotifOn.Name = "rbNotifOn";
            this.rbNotifOn.Tag = "On";
            this.rbNotifOn.UseVisualStyleBackColor = true;
            this.rbNotifOn.CheckedChanged += new System.EventHandler(this.rbNotifOn_CheckedChanged);
            // 
            // lblReceiveNotificationFor
            // 
            resources.ApplyResources(this.lblReceiveNotificationFor, "lblReceiveNotificationFor");
            this.lblReceiveNotificationFor.Name = "lblReceiveNotificationFor";
            // 
            // cbPrintOut
            // 
            resources.ApplyResources(this.cbPrintOut, "cbPrintOut");
            this.cbPrintOut.Name = "cbPrintOut";
            // 
            // cbFaxBox
            // 
            resources.ApplyResources(this.cbFaxBox, "cbFaxBox");
            this.cbFaxBox.Name = "cbFaxBox";
            this.cbFaxBox.CheckedChanged += new System.EventHandler(this.cbFaxBox_CheckedChanged);
            // 
            // cbFaxMemRX
            // 
            resources.ApplyResources(this.cbFaxMemRX, "cbFaxMemRX");
            this.cbFaxMemRX.Name = "cbFaxMemRX";
            // 
            // panelFooter
            // 
            this.panelFooter.Controls.Add(this.buttonCancel);
            this.panelFooter.Controls.Add(this.buttonSave);
            resources.ApplyResources(this.panelFooter, "panelFooter");
            this.panelFooter.Name = "panelFooter";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonSave
            // 
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // lblNewFaxReceived
            // 
            resources.ApplyResources(this.lblNewFaxReceived, "lblNewFaxReceived");
            this.lblNewFaxReceived.Name = "lblNewFaxReceived";
            // 
            // DontLocalizebutton1
            // 
            resources.ApplyResources(this.DontLocalizebutton1, "DontLocalizebutton1");
            this.DontLocalizebutton1.Name = "DontLocalizebutton1";
            this.DontLocalizebutton1.UseVisualStyleBackColor = true;
            this.DontLocalizebutton1.Click += new System.EventHandler(this.button1_Click);
            // 
            // DontLocalizebutton2
            // 
            resources.ApplyResources(this.DontLocalizebutton2, "DontLocalizebutton2");
            this.DontLocalizebutton2.Name = "DontLocalizebutton2";
            this.DontLocalizebutton2.UseVisualStyleBackColor = true;
            this.DontLocalizebutton2.Click += new System.EventHandler(this.button2_Click);
            // 
            // DontLocalizebutton3
            // 
            resources.ApplyResources(this.DontLocalizebutton3, "DontLocalizebutton3");
            this.DontLocalizebutton3.Name = "DontLocalizebutton3";
            this.DontLocalizebutton3.UseVisualStyleBackColor = true;
            this.DontLocalizebutton3.Click += new System.EventHandler(this.button3_Click);
            // 
            // lblBoxName
            // 
            resources.ApplyResources(this.lblBoxName, "lblBoxName");
            this.lblBoxName.Name = "lblBoxName";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // lblBoxPassword
            // 
            resources.ApplyResources(this.lblBoxPassword, "lblBoxPassword");
            this.lblBoxPassword.Name = "lblBoxPassword";
            // 
            // txtBoxPassword
            // 
            this.txtBoxPassword.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.txtBoxPassword, "txtBoxPassword");
            this.txtBoxPassword.IsChanged = false;
            this.txtBoxPassword.Name = "txtBoxPassword";
            this.txtBoxPassword.UseSystemPasswordChar = true;
            // 
            // cbBoxName
            // 
            this.cbBoxName.AllowDrop = true;
            this.cbBoxName.DataSourceExt = null;
            this.cbBoxName.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbBoxName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbBoxName, "cbBoxName");
            this.cbBoxName.FormattingEnabled = true;
            this.cbBoxName.IsMultiSetStyle = false;
            this.cbBoxName.Name = "cbBoxName";
            this.cbBoxName.SelectedIndexExt = -1;
            this.cbBoxName.SelectedLSItem = null;
            this.cbBoxName.SelectedLSString = null;
            this.cbBoxName.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbBoxName_DrawItem);
            this.cbBoxName.SelectedIndexChanged += new System.EventHandler(this.cbBoxName_SelectedIndexChanged);
            this.cbBoxName.DropDownClosed += new System.EventHandler(this.cbBoxName_DropDownClosed);
            this.cbBoxName.MouseLeave += new System.EventHandler(this.cbBoxName_MouseLeave);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtBoxPassword);
            this.Controls.Add(this.lblBoxPassword);
            this.Controls.Add(this.cbBoxName);
            this.Controls.Add(this.lblBoxName);
            this.Controls.Add(this.DontLocalizebutton3);
            this.Controls.Add(this.DontLocalizebutton2);
            this.Controls.Add(this.DontLocalizebutton1);
            this.Controls.Add(this.lblNewFaxReceived);
            this.Controls.Add(this.panelFooter);
            this.Controls.Add(this.cbFaxMemRX);
            this.Controls.Add(this.cbFaxBox);
            this.Controls.Add(this.cbPrintOut);
            this.Controls.Add(this.lblReceiveNotificationFor);
            this.Controls.Add(this.rbNotifOff);
            this.Controls.Add(this.rbNotifOn);
            this.Controls.Add(this.lblNotificationsEnable);
            this.Controls.Add(this.lblNotificationSettings);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "DeviceNotifications";
            this.Activated += new System.EventHandler(this.DeviceNotifications_Activated);
            this.SizeChanged += new System.EventHandler(this.DeviceNotifications_SizeChanged);
            this.Click += new System.EventHandler(this.DeviceNotifications_Click);
            this.Leave += new System.EventHandler(this.DeviceNotifications_Leave);
            this.panelFooter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
