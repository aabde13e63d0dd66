using System.Collections.Generic;

namespace Fenvevo.Core.Adaptors.Snmp
{
    /// <summary>
    /// The outcome of one SNMP request: whether an answer came, the agent's error status and the
    /// values it returned.
    /// </summary>
    public class SnmpData
    {
        private readonly SnmpWrapper.OperationStatus opStatus;
        private readonly int errorStatus;
        private readonly List<SnmpValue> values = new List<SnmpValue>();

        internal SnmpData(SnmpWrapper.OperationStatus opStatus, SnmpMessage response)
        {
            this.opStatus = opStatus;
            if (response != null)
            {
                errorStatus = response.ErrorStatus;
                foreach (KeyValuePair<string, SnmpValue> bind in response.VarBinds)
                {
                    values.Add(bind.Value);
                }
            }
        }

        /// <summary>
        /// SUCCESS when the agent answered, TIMEOUT when no answer came within the target's timeout
        /// and retries.
        /// </summary>
        public SnmpWrapper.OperationStatus OpStatus
        {
            get { return opStatus; }
        }

        /// <summary>
        /// The agent's error status (0 = no error, 2 = noSuchName, 3 = badValue, 4 = readOnly, 5 =
        /// genErr); 0 after a timeout.
        /// </summary>
        public int ErrorStatus
        {
            get { return errorStatus; }
        }

        /// <summary>
        /// Value of the variable at <paramref name="index"/> (0-based) of the answer; null when the
        /// answer has no such variable.
        /// </summary>
        public SnmpValue ToValue(int index)
        {
            return index >= 0 && index < values.Count ? values[index] : null;
        }
    }
}
