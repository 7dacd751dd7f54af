/*
 * Event types of NorverexManager3A: the log event the VB6 host listens to (MyEventWithArgs, its
 * COM source interface INorverexManager3A), the log-window callback, and the download /
 * integration events that chain a sales download to its integration.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Norvatro.Norverex.BilletterieExterne.Models;
using Norvatro.Norverex.BilletterieExterne.Norverex.NorverexEvent;

namespace Norvatro.Norverex.BilletterieExterne
{
    /// <summary>
    /// One log line for the host: Arg1 the text, Arg2 the EventLogEntryType name.
    /// </summary>
    [Guid("0C5E2B7A-6B0B-4C7E-9F43-3E1E6E0C9A11")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class MyEventArgs : EventArgs
    {
        private string arg1;
        private string arg2;

        public string Arg1
        {
            get { return arg1; }
            set { arg1 = value; }
        }

        public string Arg2
        {
            get { return arg2; }
            set { arg2 = value; }
        }
    }

    public delegate void MyEventWithArgsHandler(object sender, MyEventArgs e);

    public delegate void UpdateLogWindow(string message, EventLogEntryType messageType, bool newLine);

    public delegate void VentesDownloadEventHandler(object sender, NorverexEventArgs args);

    public delegate void VentesIntegrationEventHandler(object sender, NorverexEventArgs args);

    /// <summary>
    /// COM event source of NorverexManager3A: the host receives each log line through it.
    /// </summary>
    [Guid("8D1F7C52-2A4E-4E8B-A6B0-5F0B7C3D2E90")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface INorverexManager3A
    {
        void MyEventWithArgs(object sender, MyEventArgs e);
    }

    /// <summary>
    /// Result of a sales download or integration: the partner's date ids per download date, the
    /// tickets, whether the operation succeeded and its error text.
    /// </summary>
    public class NorverexEventArgs : EventArgs
    {
        private readonly Dictionary<DateTime, List<SOAPDEDateIdentifier>> listDateIds;
        private readonly List<ACMTicket> listTickets;
        private readonly bool operationStatus;
        private readonly string message;

        public NorverexEventArgs(Dictionary<DateTime, List<SOAPDEDateIdentifier>> listDateIds, List<ACMTicket> listTickets, bool operationStatus, string message)
        {
            this.listDateIds = listDateIds;
            this.listTickets = listTickets;
            this.operationStatus = operationStatus;
            this.message = message;
        }

        public Dictionary<DateTime, List<SOAPDEDateIdentifier>> ListDateIds
        {
            get { return listDateIds; }
        }

        public List<ACMTicket> ListTickets
        {
            get { return listTickets; }
        }

        public bool OperationStatus
        {
            get { return operationStatus; }
        }

        public string Message
        {
            get { return message; }
        }
    }

    /// <summary>
    /// Contingent keys per performance key (or performances per show, one level up).
    /// </summary>
    public class SeanceAndContingent : Dictionary<string, List<string>>
    {
    }
}
