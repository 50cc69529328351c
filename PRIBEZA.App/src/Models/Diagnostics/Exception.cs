using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace PRIBEZA.App.Models.Diagnostics
{
    /// <summary>
    /// Diagnostic exception model. Its name hides System.Exception, so the framework type is
    /// written fully qualified in this file.
    /// </summary>
    public class Exception
    {
        /// <summary>
        /// JsonConstructor makes Newtonsoft.Json use this empty constructor instead of the
        /// overloads.
        /// </summary>
        [JsonConstructor]
        public Exception()
        {
        }

        /// <summary>
        /// A null argument leaves every property null. Frames is never filled here, and only the
        /// StackTrace text is kept.
        /// </summary>
        public Exception(System.Exception exception)
        {
            if (exception != null)
            {
                this.Type = exception.GetType().FullName;
                // Message is never null after this line, because a null becomes an empty string.
                this.Message = exception.Message ?? string.Empty;
                this.StackTrace = exception.StackTrace;
                this.WrapperSdkName = "custom.xamarin";

                var innerExceptions = new List<Exception>();

                // An aggregate contributes all of its inner exceptions, and any other exception
                // contributes at most its single InnerException. The recursion follows the whole
                // chain.
                if (exception is AggregateException aggregateException && aggregateException.InnerExceptions != null)
                {
                    foreach (var e in aggregateException.InnerExceptions)
                    {
                        innerExceptions.Add(new Exception(e));
                    }
                }
                else if (exception.InnerException != null)
                {
                    innerExceptions.Add(new Exception(exception.InnerException));
                }

                // Null instead of an empty array when there are no inner exceptions.
                this.InnerExceptions = innerExceptions.Any() ? innerExceptions.ToArray() : null;
            }
        }

        /// <summary>
        /// Message, Frames, InnerExceptions and WrapperSdkName stay null in this overload.
        /// </summary>
        public Exception(string type, string stackTrace)
        {
            this.Type = type;
            this.StackTrace = stackTrace;
        }

        public Exception(string type, string message, string stackTrace, IList<StackFrame> frames,
            IList<Exception> innerExceptions, string wrapperSdkName)
        {
            this.Type = type;
            this.Message = message;
            this.StackTrace = stackTrace;
            this.Frames = frames;
            this.InnerExceptions = innerExceptions;
            this.WrapperSdkName = wrapperSdkName;
        }

        /// <summary>
        /// Gets or sets the exception's type.
        /// </summary>
        /// <value>Exception's type.</value>
        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the exception's message.
        /// </summary>
        /// <value>Exception's message.</value>
        [JsonProperty("message")]
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the stack trace.
        /// </summary>
        /// <value>Stack trace.</value>
        [JsonProperty("stackTrace")]
        public string StackTrace { get; set; }

        /// <summary>
        /// Gets or sets the frames.
        /// </summary>
        /// <value>Frames.</value>
        [JsonProperty("frames")]
        public IList<StackFrame> Frames { get; set; }

        /// <summary>
        /// Gets or sets the inner exceptions.
        /// </summary>
        /// <value>Inner exceptions.</value>
        [JsonProperty("innerExceptions")]
        public IList<Exception> InnerExceptions { get; set; }

        /// <summary>
        /// Gets or sets name of the wrapper SDK if any.
        /// </summary>
        /// <value>Name of the wrapper SDK.</value>
        [JsonProperty("wrapperSdkName")]
        public string WrapperSdkName { get; set; }
    }
}
