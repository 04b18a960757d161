using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Globalization;

namespace Midebex.Enterprise.StateManagement
{
    /// <summary>
    /// This class will dump all calls to the Write method to a specified stream if a broken pipe isn't encountered in the process.
    /// </summary>
    internal class PipeWriterTraceListener : TextWriterTraceListener
    {
        /// <summary>
        /// This delegate is used to kick off an async method.
        /// </summary>
        /// <param name="data">Data is passed into the async method when the delegate is called.</param>
        public delegate void PipeBreak(Object data);

        /// <summary>
        /// Initializes a new instance of the PipeWriterTraceListener class with the specified stream.
        /// </summary>
        /// <param name="stream">A System.IO.Stream to receive the output.</param>
        internal PipeWriterTraceListener(Stream stream) : base(stream) {}

        /// <summary>
        /// Produces "name|timestamp|method|message", e.g. "svc|03/05/2024 02:07:09.123 PM||started"
        /// when no method is given; InvariantCulture keeps the format fixed on any machine locale.
        /// </summary>
        private string GetSerializedMessage(string message, string method = "")
        {
            string seperator = "|";
            return String.Join(seperator, new string[] { this.Name, DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt", CultureInfo.InvariantCulture), method, message });
        }

        /// <summary>
        /// Writes the value of the object's System.Object.ToString method to the Writer.
        /// </summary>
        /// <param name="message">The string to be written</param>
        public override void Write(string message)
        {
            try
            {
                // Flushing after every write pushes each line down the pipe at once, so a broken
                // pipe surfaces here rather than later.
                base.Write(GetSerializedMessage(message));
                base.Flush();
            }
            catch (InvalidOperationException e)
            {
                // InvalidOperationException comes from writing after the writer has been disposed;
                // it is treated like a broken pipe.
                HandleError(e);
            }
            catch (IOException e)
            {
                this.HandleError(e);
            }
        }

        public override void WriteLine(string message, string method)
        {
            try
            {
                base.WriteLine(GetSerializedMessage(message, method));
                base.Flush();
            }
            catch (InvalidOperationException e)
            {
                HandleError(e);
            }
            catch (IOException e)
            {
                this.HandleError(e);
            }
        }

        public override void Write(string message, string method)
        {
            try
            {
                base.Write(GetSerializedMessage(message, method));
                base.Flush();
            }
            catch (InvalidOperationException e)
            {
                HandleError(e);
            }
            catch (IOException e)
            {
                this.HandleError(e);
            }
        }
        public override void WriteLine(string message)
        {
            try
            {
                base.WriteLine(GetSerializedMessage(message));
                base.Flush();
            }
            catch (InvalidOperationException e)
            {
                HandleError(e);
            }
            catch (IOException e)
            {
                this.HandleError(e);
            }
        }
        public override void Flush()
        {
            try
            {
                base.Flush();
            }
            catch (InvalidOperationException e)
            {
                HandleError(e);
            }
            catch (IOException e)
            {
                this.HandleError(e);
            }
        }
        /// <summary>
        /// Close runs during disposal after a broken pipe and would throw again on the dead stream,
        /// so all errors are swallowed.
        /// </summary>
        public override void Close()
        {
            try
            {
                base.Close();
            }
            catch (Exception)
            {
                //Ignore any exceptions when closing
            }
        }
        /// <summary>
        /// If there was an error on the System.IO.Stream that was passed into the constructor of this class, it is removed from the Trace listeners, when the pipe breaks.
        /// </summary>
        /// <param name="e">The error raised while writing.</param>
        private void HandleError(InvalidOperationException e)
        {
            HandleBrokenPipe();
        }

        /// <summary>
        /// If there was an error on the System.IO.Stream that was passed into the constructor of this class, it is removed from the Trace listeners, when the pipe breaks.
        /// </summary>
        /// <param name="e">The error raised while writing.</param>
        private void HandleError(IOException e)
        {

            HandleBrokenPipe();
        }
        /// <summary>
        /// Starts removing this PipeWriterTraceListener from the list and disposes it.
        /// </summary>
        private void HandleBrokenPipe()
        {
            // Removal from Trace.Listeners runs on a thread-pool callback rather than here,
            // because this call can be inside Trace's own loop over the listeners collection.
            PipeBreak dataCallback = new PipeBreak(this.PipeBreakBegin);
            dataCallback.BeginInvoke(this, new AsyncCallback(this.PipeBreakEnd), this);
            // Disposed immediately so further writes fail fast until the asynchronous removal
            // finishes; repeated failures start more removals, and removing an absent listener
            // does nothing.
            Dispose();
        }
        /// <summary>
        /// Method is called upon entry of the delegate.  Method is passed in as an argument.
        /// </summary>
        /// <param name="data">The listener that is being removed.</param>
        private void PipeBreakBegin(object data)
        {
            // Short delay only so the completion callback runs after the current trace call has
            // returned.
            Thread.Sleep(1);
        }
        /// <summary>
        /// Method is called upon exit of the delegate.  Removes this PipeWriterTraceListener from the list of trace listeners.
        /// </summary>
        /// <param name="ia">Asynchronous Result.</param>
        private void PipeBreakEnd(IAsyncResult ia)
        {
            // AsyncState is this listener, passed to BeginInvoke.
            Trace.Listeners.Remove((PipeWriterTraceListener)ia.AsyncState);
        }
    }

}
