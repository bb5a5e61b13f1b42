// Stand-in for ComponentOwl's commercial BetterListView control, which no package registry serves.
// Only the members that FrmConfiguration and its designer use, built on System.Windows.Forms.ListView:
// each item shows its image and its name with a check box, and can be selected.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentOwl.BetterListView
{
	public enum BetterListViewCheckBoxes
	{
		TwoState
	}

	public enum BetterListViewView
	{
		Tile
	}

	public enum TextAlignmentHorizontal
	{
		Center
	}

	public class BetterListViewItemCheckedEventArgs : EventArgs
	{
		private BetterListViewItem _item;
		public BetterListViewItem Item {
			get { return _item; }
		}

		public BetterListViewItemCheckedEventArgs(BetterListViewItem item)
		{
			_item = item;
		}
	}

	public delegate void BetterListViewItemCheckedEventHandler(object sender, BetterListViewItemCheckedEventArgs eventArgs);

	public class BetterListView : ListView, ISupportInitialize
	{
		#region	Members

		private BetterListViewItemCollection _items;
		private bool _adding;

		#endregion


		#region	Properties

		public new BetterListViewCheckBoxes CheckBoxes {
			// This getter always returns TwoState, whatever was set. The library's property also
			// offers other check box modes, and its getter returns the value that was assigned.
			get { return BetterListViewCheckBoxes.TwoState; }
			set { base.CheckBoxes = (value == BetterListViewCheckBoxes.TwoState); }
		}
		// ListView has no check boxes in its Tile view: its LargeIcon view shows the tiles, each name under its image
		public new BetterListViewView View {
			get { return BetterListViewView.Tile; }
			set { base.View = System.Windows.Forms.View.LargeIcon; }
		}
		public new BetterListViewItemCollection Items {
			get { return _items; }
		}

		public new event BetterListViewItemCheckedEventHandler ItemChecked;

		#endregion


		#region	Constructor

		public BetterListView()
		{
			_items = new BetterListViewItemCollection(this);
			LargeImageList = new ImageList();
			LargeImageList.ColorDepth = ColorDepth.Depth32Bit;
			LargeImageList.ImageSize = new Size(32, 32);
		}
		#endregion


		#region	Events

		protected override void OnItemChecked(ItemCheckedEventArgs e)
		{
			base.OnItemChecked(e);
			if (!_adding && ItemChecked != null)
				ItemChecked(this, new BetterListViewItemCheckedEventArgs(e.Item as BetterListViewItem));
		}
		public void BeginInit()
		{
		}
		public void EndInit()
		{
		}
		#endregion


		public class BetterListViewItemCollection
		{
			private BetterListView _owner;

			public BetterListViewItemCollection(BetterListView owner)
			{
				_owner = owner;
			}

			public void Add(BetterListViewItem item)
			{
				if (item.Image != null) {
					_owner.LargeImageList.Images.Add(item.Image);
					item.ImageIndex = _owner.LargeImageList.Images.Count - 1;
				}
				_owner._adding = true;
				try {
					((ListView)_owner).Items.Add(item);
				}
				finally {
					_owner._adding = false;
				}
			}
			public void Clear()
			{
				((ListView)_owner).Items.Clear();
				_owner.LargeImageList.Images.Clear();
			}
		}
	}

	public class BetterListViewItem : ListViewItem
	{
		private Image _image;
		public Image Image {
			get { return _image; }
		}
		private BetterListViewSubItemCollection _subItems;
		public new BetterListViewSubItemCollection SubItems {
			get { return _subItems; }
		}

		public BetterListViewItem(Image image)
		{
			_image = image;
			_subItems = new BetterListViewSubItemCollection(this);
		}
	}

	public class BetterListViewSubItem
	{
		private TextAlignmentHorizontal _alignHorizontal;
		public TextAlignmentHorizontal AlignHorizontal {
			get { return _alignHorizontal; }
			set { _alignHorizontal = value; }
		}
	}

	/// <summary>
	/// The texts of an item: the first one is the item's own text, shown under its image
	/// </summary>
	public class BetterListViewSubItemCollection
	{
		private ListViewItem _item;
		private List<BetterListViewSubItem> _subItems = new List<BetterListViewSubItem>();

		public BetterListViewSubItemCollection(ListViewItem item)
		{
			_item = item;
		}

		public BetterListViewSubItem this[int index] {
			get { return _subItems[index]; }
		}

		public BetterListViewSubItem Add(string text)
		{
			if (_subItems.Count == 0)
				_item.Text = text;
			else
				_item.SubItems.Add(text);
			BetterListViewSubItem subItem = new BetterListViewSubItem();
			_subItems.Add(subItem);
			return subItem;
		}
	}
}
