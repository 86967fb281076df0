using System;
using System.Collections.Generic;
using System.Web;
using System.Collections.Specialized;
using System.Threading;
using System.Reflection;

namespace ALRALIA
{
    /// <remarks>
    /// HTTP Request: ProjectWA9/Service/ModelController.aspx?method=post&format=????&action=search&controller=ALRALIA.ModelControllers.Entity&controllerAssembly=ALRALIA
    /// </remarks> 
    public class ModelControllerHandler : IHttpAsyncHandler
    {
        /// <summary>
        /// Starts an asynchronous HTTP handler execution and starts an asynchronous operation to execute the execution.
        /// </summary>
        /// <param name="context">An System.Web.HttpContext object that provides references to intrinsic server objects</param>
        /// <param name="cb">The method to call when the asynchronous method call is complete.</param>
        /// <param name="extraData">Any extra data needed to process the request. In this case, a string containing the URL of the resource requested.</param>
        /// <returns>An System.IAsyncResult that contains information about the status of the process.</returns>
        public IAsyncResult BeginProcessRequest(HttpContext context, AsyncCallback cb, Object extraData)
        {
            // This object is both the worker and the IAsyncResult handed back, and the work is
            // queued before it is returned.
            ModelAsynOperation ar = new ModelAsynOperation(cb, context, extraData);
            ar.StartAsyncWork();
            return ar;
        }

        /// <summary>
        /// Ends an asynchronous HTTP handler execution.
        /// </summary>
        /// <param name="result">The System.IAsyncResult that is the result of the System.Web.IHttpAsyncHandler.BeginProcessRequest(System.Web.HttpContext,System.AsyncCallback,System.Object) method.</param>
        public void EndProcessRequest(IAsyncResult result)
        {
        }

        /// <summary>
        /// Gets a value indicating whether another request can use the System.Web.IHttpHandler instance.
        /// </summary>
        /// <value>true if the System.Web.IHttpHandler instance is reusable; otherwise, false.</value>
        public bool IsReusable
        {
            // Not reusable, so ASP.NET creates a fresh handler for each request.
            get { return false; }
        }

        public void ProcessRequest(HttpContext context)
        {
            // Only the asynchronous Begin/End pair is supported. The synchronous entry point
            // throws.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Runs one request on a thread-pool thread and reports completion to ASP.NET only through the
    /// callback and IsCompleted.
    /// </summary>
    public class ModelAsynOperation : IAsyncResult
    {
        private bool _completed;
        private Object _state;
        private AsyncCallback _callback;
        private HttpContext _context;

        bool IAsyncResult.IsCompleted
        {
            get { return _completed; }
        }

        /// <param name="callback"></param>
        /// <param name="context"></param>
        /// <param name="state"></param>
        public ModelAsynOperation(AsyncCallback callback, HttpContext context, Object state)
        {
            _callback = callback;
            _context = context;
            _state = state;
            _completed = false;
        }

        public void StartAsyncWork()
        {
            // The work item's state argument is ignored, because all request data comes from the
            // fields.
            ThreadPool.QueueUserWorkItem(new WaitCallback(StartAsyncTask), null);
        }

        /// <param name="workItemState"></param>
        private void StartAsyncTask(Object workItemState)
        {
            try
            {
                string reqMethod = string.Empty;
                string controller = string.Empty;
                string controllerAssembly = string.Empty;
                string action = string.Empty;
                string contentType = string.Empty;
                string format = string.Empty;
                NameValueCollection parameters = null;
                Type t = null;
                string ret = string.Empty;
                object objProviderInvoker = null;

                // These come only from the query string. By contrast, format is read through
                // Request[], which also searches form, cookie and server variables.
                reqMethod = _context.Request.QueryString["method"];
                controller = _context.Request.QueryString["controller"];
                controllerAssembly = _context.Request.QueryString["controllerAssembly"];
                                
                // The early return still passes through finally, so the callback fires and the
                // client gets a 500.
                if (string.IsNullOrEmpty(controller))
                {
                    _context.Response.StatusCode = 500;
                    return;
                }
                action = _context.Request.QueryString["action"];
                format = _context.Request["format"];
                if (string.IsNullOrEmpty(action)) action = "view";
                if (string.IsNullOrEmpty(format)) format = "plain";

                contentType = GetContentType(format);
                
                // This is an ordinal, case-sensitive match on the "method" query value, not the
                // HTTP verb. Only "post" reads form fields, and "POST" falls back to the query
                // string.
                if (string.Equals(reqMethod, "post"))
                {
                    parameters = _context.Request.Form;
                }
                else
                {
                    parameters = _context.Request.QueryString;
                }
                

                // Without an assembly name, Type.GetType finds only types in the calling assembly
                // or mscorlib unless the name is assembly-qualified.
                if (!string.IsNullOrEmpty(controllerAssembly))
                {
                    Assembly asmCustomized = AppDomain.CurrentDomain.Load(controllerAssembly);
                    t = asmCustomized.GetType(controller);
                }
                else
                {
                    t = Type.GetType(controller);
                }

                // Only types exactly in ALRALIA.ModelControllers are created, so sub-namespaces do
                // not match. The type needs a public parameterless constructor.
                if (t != null && t.Namespace == "ALRALIA.ModelControllers")
                {
                    objProviderInvoker = Activator.CreateInstance(t);
                }

                if (objProviderInvoker != null)
                {
                    // The content type is set only on this path. The catch below clears the
                    // buffered output on failure.
                    _context.Response.ContentType = contentType;
                    // The action matches a public instance method case-insensitively and receives
                    // the parameter collection as its only argument. For example, action=search
                    // reaches Entity.Search. A non-string result becomes null and writes nothing.
                    ret = t.InvokeMember(action, BindingFlags.InvokeMethod | BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance, null, objProviderInvoker, new object[] { parameters }) as string;

                    _context.Response.Write(ret);
                }
                else
                {
                    // Any unresolved or rejected controller type ends in the catch below as a 500.
                    throw new ArgumentNullException(controller);
                }

            }
            catch (Exception ex) { System.Diagnostics.Trace.TraceError(ex.ToString()); _context.Response.Clear(); _context.Response.StatusCode = 500; }
            finally
            {
                // This runs on every path. The flag is set before the callback, so the callback
                // already sees IsCompleted as true, and the callback fires exactly once.
                _completed = true;
                _callback(this);
            }
        }

        /// <summary>
        /// Gets a user-defined object that qualifies or contains information about an asynchronous operation.
        /// </summary>
        /// <value>A user-defined object that qualifies or contains information about an asynchronous operation.</value>
        public Object AsyncState
        {
            get { return _state; }
        }

        /// <summary>
        /// Gets a System.Threading.WaitHandle that is used to wait for an asynchronous operation to complete.
        /// </summary>
        /// <value>A System.Threading.WaitHandle that is used to wait for an asynchronous operation to complete.</value>
        public System.Threading.WaitHandle AsyncWaitHandle
        {
            get { return null; }
        }

        /// <summary>
        /// Gets a value that indicates whether the asynchronous operation completed synchronously.
        /// </summary>
        public bool CompletedSynchronously
        {
            get { return false; }
        }

        /// <summary>
        /// Collects query values except action and controller. It returns null rather than an empty
        /// dictionary when nothing remains.
        /// </summary>
        private Dictionary<string, string> GetParametersDetails(HttpContext context)
        {
            Dictionary<string, string> details = null;
            if (context.Request.QueryString.Count > 0)
            {
                details = new Dictionary<string, string>();
                foreach (string key in context.Request.QueryString.Keys)
                {
                    if ((key != "action") && (key != "controller"))
                    {
                        details.Add(key, context.Request.QueryString[key]);
                    }
                }
            }
            if (details != null && details.Count == 0)
            {
                details = null;
            }

            return details;
        }

        /// <summary>
        /// The format match is case-sensitive. For example, "XML" gets text/html.
        /// </summary>
        private string GetContentType(string format)
        {
            string contentType = string.Empty;
            switch (format)
            {
                case "xml":
                    contentType = "text/xml";
                    break;
                case "json":
                case "plain":
                    contentType = "text/plain";
                    break;
                default:
                    contentType = "text/html";
                    break;
            }

            return contentType;
        }
    }
}
