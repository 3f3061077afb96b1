/*
 * Hooks the app domain's unhandled-exception event and the Windows Forms thread-exception event.
 * Either event builds a crash report and shows the crash form. If that form returns OK, the submit
 * form follows. Afterwards, Exiting is raised and the process ends with exit code 1. Start hooks
 * each event at most once and does nothing under a debugger. Dispose unhooks the handlers.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Pritelio.CustomerService.Reporting.Properties;

namespace Pritelio.CustomerService.Reporting
{
    internal class UnhandledExceptionReporter : IDisposable
    {
        private readonly string programName;
        /// <summary>
        /// Kept so Dispose can remove the same delegate instances, and so repeated Start calls do
        /// not subscribe twice.
        /// </summary>
        private UnhandledExceptionEventHandler unhandledExceptionEventHandler;
        private ThreadExceptionEventHandler threadExceptionEventHandler;
        private string securityId;

        public event EventHandler<EventArgs> Exiting;

        public UnhandledExceptionReporter( string programName )
        {
            this.programName = programName;
        }

        /// <summary>
        /// Dispose(false) does no unhooking, so the events are released only by an explicit
        /// Dispose.
        /// </summary>
        ~UnhandledExceptionReporter()
        {
            Dispose( false );
        }

        /// <summary>
        /// The debugger check is made at call time. If a debugger is attached then, nothing is
        /// hooked, but a later call without one does hook.
        /// </summary>
        public void Start()
        {
            if ( Debugger.IsAttached )
            {
                return;
            }

            if ( unhandledExceptionEventHandler == null )
            {
                unhandledExceptionEventHandler = CurrentDomain_UnhandledException;
                AppDomain.CurrentDomain.UnhandledException += unhandledExceptionEventHandler;
            }

            if ( threadExceptionEventHandler == null )
            {
                threadExceptionEventHandler = Application_ThreadException;
                Application.ThreadException += threadExceptionEventHandler;
            }
        }

        public string SecurityId
        {
            get { return securityId; }
            set { securityId = value; }
        }

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// The handler fields keep their values, so a Start after Dispose finds them set and does
        /// not subscribe again.
        /// </summary>
        private void Dispose( bool disposing )
        {
            if ( disposing )
            {
                if ( unhandledExceptionEventHandler != null )
                {
                    AppDomain.CurrentDomain.UnhandledException -= unhandledExceptionEventHandler;
                }

                if ( threadExceptionEventHandler != null )
                {
                    Application.ThreadException -= threadExceptionEventHandler;
                }
            }
        }

        private void CurrentDomain_UnhandledException( object sender, UnhandledExceptionEventArgs e )
        {
            // ExceptionObject is typed as object; a thrown non-Exception makes this cast fail.
            Report( (Exception)e.ExceptionObject );
            Exit();
        }

        /// <summary>
        /// The finally block ends the process with code 1 even if an Exiting handler throws.
        /// </summary>
        private void Exit()
        {
            try
            {
                if ( Exiting != null )
                {
                    Exiting( this, EventArgs.Empty );
                }
            }
            finally
            {
                Environment.Exit( 1 );
            }
        }

        private void Application_ThreadException( object sender, ThreadExceptionEventArgs e )
        {
            Report( e.Exception );
            Exit();
        }

        /// <summary>
        /// Both dialogs are modal with no owner. If the crash form returns anything other than OK,
        /// nothing is submitted, and the caller still exits.
        /// </summary>
        private void Report( Exception e )
        {
            CrashReporter reporter = new CrashReporter();
            reporter.PrepareReport( programName, e, securityId );
            Report report = reporter.CreateReport();
            report.GetCustomerExperienceTrackingData = GetCustomerExperienceTrackingData;

            CrashReportForm crashReportForm = new CrashReportForm( programName ) { Report = report };
            if ( crashReportForm.ShowDialog() == DialogResult.OK )
            {
                SubmitForm submitForm = new SubmitForm
                {
                    Report = report,
                    Note = Resources.EmailNote
                };
                submitForm.ShowDialog();
            }
        }
        /// <summary>
        /// Read only when a crash is reported, so it can be assigned at any time before then.
        /// </summary>
        public Func< byte[] > GetCustomerExperienceTrackingData { get; set; }
    }
}
