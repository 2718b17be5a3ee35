namespace MiniGame
{
    /// <summary>
    /// One owned item.
    /// </summary>
    public class PData_Item
    {
        public int ItemID;
        public int Count;
    }
}
