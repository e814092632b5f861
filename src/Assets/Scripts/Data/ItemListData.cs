/*
 * Holds one item row, linking an item to its mix partner, mix talk, name and sound.
 */
using UnityEngine;

namespace Leaf.Data
{
    public class ItemListData
    {
        public int ID;
		public int MixID;
		public int MixTalkID; //合成對話
		public int NameID; //名稱
        public string Sound;
	}
}
