/*
 * Writing indicator cell: Awake renames its GameObject, and WritingVO carries an enable flag and a
 * stored cell height.
 */
using UnityEngine;
using UnityEngine.UI;

public class ES_Writing : ES_Spacing
{
    void Awake()
    {
        name = "WRITING INDICATOR";
    }

    public class WritingVO : ChannelElementVO
    {
        public bool enable;
        public float storedCellHeight;
    }
}
