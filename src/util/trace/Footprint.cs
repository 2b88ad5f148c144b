using System;
using System.Diagnostics;
using System.Linq;

namespace com.sap.nw.nwbc.util.trace
{
    /// <summary>
    /// Traces the entry of the calling method when created and its exit when disposed.
    /// </summary>
    public class Footprint : IDisposable
    {
        private readonly string _category;
        private readonly string _method;

        public Footprint() : this(null, null, null)
        {
        }

        protected Footprint(string category, object owner, object[] details)
        {
            _category = category;
            var caller = new StackTrace().GetFrames()
                .Select(frame => frame.GetMethod())
                .First(method => !typeof(Footprint).IsAssignableFrom(method.DeclaringType));
            _method = (owner?.GetType() ?? caller.DeclaringType)?.Name + "." + caller.Name;
            Trace.WriteLine("Enter " + _method + string.Concat(details ?? new object[0]), _category);
        }

        public void Dispose()
        {
            Trace.WriteLine("Exit " + _method, _category);
        }
    }

    /// <summary>
    /// Footprint of one ambit; the ambit's type name is the trace category.
    /// </summary>
    public class Footprint<TAmbit> : Footprint
    {
        public Footprint(object owner, params object[] details) : base(typeof(TAmbit).Name, owner, details)
        {
        }
    }
}
