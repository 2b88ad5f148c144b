namespace com.sap.nw.nwbc.util.trace.ambit
{
    /// <summary>
    /// Marker types naming the area a trace line belongs to; the type name is the trace category.
    /// </summary>
    public static class Ambits
    {
        public sealed class Sqlite { }

        public sealed class Runtime { }
    }
}
