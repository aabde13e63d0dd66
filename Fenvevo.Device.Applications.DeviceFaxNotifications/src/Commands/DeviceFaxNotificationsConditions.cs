/*
 * Decides whether a command condition passes for the workbench's current selection. It passes only
 * when exactly one item is selected and that device's "SUPPORT_JOB_LOG" property contains "Yes".
 * Every failure also sets condition.Action: Exclude when there is no workbench or active view, and
 * Disable in all other cases.
 */
using Fenvevo.Core.Workbench;
using System;
using System.Collections.Generic;
using ICSharpCode.Core;

namespace Fenvevo.Device.Applications.DeviceFaxNotifications.Commands
{
    internal class DeviceFaxNotificationsConditions : IConditionEvaluator
    {
        public bool IsValid(object caller, Condition condition)
        {
            // Both checks are needed before reading SelectedItemIds, which needs an existing
            // workbench and active view.
            if ((WorkbenchForm.Instance == null) || (WorkbenchForm.Instance.ActiveManagerView == null))
            {
                condition.Action = ConditionFailedAction.Exclude;
                return false;
            }

            // Zero or several selected items disable the condition, so the code below can rely on
            // exactly one id.
            if (WorkbenchForm.Instance.ActiveManagerView.SelectedItemIds.Count != 1)
            {
                condition.Action = ConditionFailedAction.Disable;
                return false;
            }

            // Check whether device supports job log
            List<string> ids = WorkbenchForm.Instance.ActiveManagerView.SelectedItemIds;
            string deviceId = ids[0];
            // A null or empty id skips the lookup and falls through to the final Disable.
            if (deviceId != null && !string.Empty.Equals(deviceId))
            {
                string capability = DeviceInfo.DeviceInfo.Instance.GetDevicePropertyByDeviceId(deviceId, "SUPPORT_JOB_LOG");
                // Contains is a case-sensitive substring test, so "Yes" anywhere in the value
                // passes and "yes" does not.
                if (!String.IsNullOrEmpty(capability) && capability.Contains("Yes"))
                {
                    condition.Action = ConditionFailedAction.Nothing;
                    return true;
                }
                else
                {
                    condition.Action = ConditionFailedAction.Disable;
                    return false;
                }
            }

            condition.Action = ConditionFailedAction.Disable;
            return false;
        }
    }
}
