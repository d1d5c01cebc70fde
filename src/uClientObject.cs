namespace JXAutoUpdate
{
    public enum eClientObject
    {
        None,
        Add,
        Update,
        Delete
    }

    /// <summary>
    /// One game account in the list; the grid's columns bind to its properties by name.
    /// </summary>
    public class uClientObject
    {
        public string AccountName { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
        public string RoleName { get; set; } = string.Empty;
        public string Info { get; set; } = string.Empty;
        public eClientObject Status { get; set; }
        public bool? Train24h { get; set; }
        public int PID { get; set; }
    }
}
