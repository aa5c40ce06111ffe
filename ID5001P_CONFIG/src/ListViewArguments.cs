using System.Collections.Generic;
using System.Windows.Forms;

namespace ID5000_CONFIG
{
    /// <summary>
    /// The event list as the Save and Plot workers need it. The selected indices are copied, so
    /// the worker thread never reads the list view itself.
    /// </summary>
    public class ListViewArguments
    {
        public int ItemCount { get; }

        public List<int> SelectedIndices { get; }

        public ListViewArguments(int itemCount, ListView.SelectedIndexCollection selectedIndices)
        {
            ItemCount = itemCount;
            SelectedIndices = new List<int>();
            foreach (int index in selectedIndices)
            {
                SelectedIndices.Add(index);
            }
        }
    }
}
