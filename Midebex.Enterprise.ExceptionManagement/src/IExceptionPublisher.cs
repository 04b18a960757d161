using System;
using System.Collections.Specialized;

namespace Midebex.Enterprise.ExceptionManagement.Contracts
{
    /// <summary>
    /// A place an exception is published to, with its extra values and the settings in force.
    /// </summary>
    public interface IExceptionPublisher
    {
        void Publish(Exception exception, NameValueCollection additionalInfo, NameValueCollection configSettings);
    }
}
