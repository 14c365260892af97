namespace Agilent.Physics
{
    /// <summary>
    /// An enum of possible ways in which extAmpCor Description and/or Data may be queried and removed.
    /// </summary>
    public enum ExtAmpCorRequestMode
    {
        /// <summary>
        /// Request both descriptions and data
        /// </summary>
        All,
        /// <summary>
        /// Request data only
        /// </summary>
        Data,
        /// <summary>
        /// Request descriptions only
        /// </summary>
        Description,
        /// <summary>
        /// Request data to be removed
        /// </summary>
        Remove,
        /// <summary>
        /// Query the descriptions and data
        /// </summary>
        Query
    }
}
