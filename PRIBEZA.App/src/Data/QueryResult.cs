namespace PRIBEZA.App.Data
{
    /// <summary>
    /// A one-column query row: the SQL names its column Value.
    /// </summary>
    public class QueryResult<T>
    {
        public T Value { get; set; }
    }

    /// <summary>
    /// A three-column query row: the SQL names its columns Value, Value2 and Value3.
    /// </summary>
    public class QueryResult<T1, T2, T3>
    {
        public T1 Value { get; set; }

        public T2 Value2 { get; set; }

        public T3 Value3 { get; set; }
    }

    /// <summary>
    /// A four-column query row: the SQL names its columns Value, Value2, Value3 and Value4.
    /// </summary>
    public class QueryResult<T1, T2, T3, T4>
    {
        public T1 Value { get; set; }

        public T2 Value2 { get; set; }

        public T3 Value3 { get; set; }

        public T4 Value4 { get; set; }
    }
}
