using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PRINOLOR.xAP.Applications.Viewer
{
	/// <summary>
	/// Summary description for DND_CHECKED_LISTBOX.
	/// </summary>
	internal class DND_CHECKED_LISTBOX : System.Windows.Forms.CheckedListBox
	{
		#region private data members
		/// <summary>
		/// Starts at -4 rather than -1, so the first DragOver sees no visible marker and skips the
		/// erase step. Any value of -1 or below means "no marker drawn".
		/// </summary>
		private int                 ilastLine    = -4; // y coord of the last drop position line
		/// <summary>
		/// Set on mouse down and reset to SelectedIndex after each drag. A value of -1 blocks a
		/// drag from starting in OnMouseMove.
		/// </summary>
		private int                 idragItemIndex = -1; // index of the item being dragged
		/// <summary>
		/// Written by OnDragDrop when the drop lands in this same list. It is cleared to -1 before
		/// DoDragDrop, so a drop in another control leaves it at -1.
		/// </summary>
		private int                 idropIndex   = -1;
		// Declare the container to hold components
		private System.ComponentModel.Container components = null;
		// Declare a variable to hold CheckedListItem format
		private DataFormats.Format CheckedListItemFormat = 
			DataFormats.GetFormat("CheckedListItemFormat");
		// Declare a variable to hold the color of the drop position
		// marker, which is displayed in the DragOver event
		private Color _DropPositionColor=SystemColors.ActiveCaption;

		#endregion

		/// <summary>
		/// Class of item which will be placed in the
		/// DataObject during a DND operation
		/// Encapsulates a CheckedListBox item and Checked status.
		/// </summary>
		internal class CheckedListItem 
		{
			public object m_item;
			public bool   Checked;
			public  CheckedListItem(object item, bool bChecked) 
			{
				m_item=item;
				Checked=bChecked;
			}
		};

		#region Constructors and destructor

		public DND_CHECKED_LISTBOX()
		{
			InitializeComponent();
			AllowDrop=true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		/// <summary>
		/// This subroutine is used to initialize the component.
		/// </summary>

		private void InitializeComponent()
		{
			this.components=new System.ComponentModel.Container();
		}

		[Category("Drag drop"),
			Description("Color of the line drawn to indicate drop position.")]
		public Color DropPositionColor
		{
			get{return _DropPositionColor;}
			set{_DropPositionColor=value;}
		}
		private void DrawPositionMarker(Color color, ref Rectangle rectangle)
		{
			// The marker is drawn straight onto the window rather than in OnPaint, so any repaint
			// of the list wipes it out. It is erased by drawing the same line again in BackColor
			// at ilastLine.
			using (Graphics g = Graphics.FromHwnd(this.Handle))
			using (Pen pen = new Pen(color))
				g.DrawLine(pen, rectangle.X, ilastLine, rectangle.Width, ilastLine);
		}
		#region Events and Delegates

		public event CheckedListItemDraggedEventHandler ItemPositionChanged;


		#endregion

		#region Implementation
		/// <summary>
		/// Gets all check marks setting.
		/// Associates the same check mark setting with
		/// all items in the CheckedListBox.
		/// </summary>
		/// <param name="bChecked">Check the items?</param>



		private void SetAllItemsChecked(bool bChecked)
		{
			if(Items.Count<1)
				return;
			for(int ilp=0; ilp<Items.Count; ilp++)
				this.SetItemChecked(ilp, bChecked);
		}

		/// <summary>
		/// Checks all items
		/// </summary>

		public void CheckAll()
		{
			SetAllItemsChecked(true);
		}
		/// <summary>
		/// Unchecks all items
		/// </summary>
		public void UnCheckAll()
		{
			SetAllItemsChecked(false);
		}
		#endregion

		#region Event overloads

		/// <summary>
		/// MouseDown event override.
		/// Gets index of the item to be dragged, if any.
		/// Saves index of the item to be dragged, if any.
		/// </summary>

		protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			//Call the base class Mouse Down method
			base.OnMouseDown(e);
			//Store the item's index if on, -1 otherwise.
			idragItemIndex=this.IndexFromPoint(e.X, e.Y);
		}
		/// <summary>
		/// OnDragOver event override. 
		/// Shows drop position marker and current drag effect.
		/// </summary>

		protected override void OnDragOver(System.Windows.Forms.DragEventArgs e)
		{
			//call the base class method
			base.OnDragOver(e);
			//Proceed only is acceptable data is being dragged
			if(e.Effect!=DragDropEffects.None) 
			{
				// Figure out which ListBox item the mouse is over.
				Point loc = this.PointToClient(new Point(e.X, e.Y));
				int index = this.IndexFromPoint(loc );
				bool bLastLine=false;
				// Below the last item the marker goes under the last item's bottom edge. Over an
				// empty list the index becomes -1 and the marker goes along the top.
				if (index < 0 || index >= this.Items.Count) {
					index = this.Items.Count -1;
					bLastLine = true;
				}
				// Find the area of that item
				Rectangle rect = index < 0 ? new Rectangle(0, 0, this.ClientSize.Width, 0) : this.GetItemRectangle(index);
				// If a marker is already visible, remove it
				if (ilastLine > -1) {
					// Erases the old marker at the old ilastLine. Only the X and Width of the
					// rectangle are used, so the current item's rectangle works for this.
					DrawPositionMarker(BackColor, ref rect);
				}
				// Draw a new drop position marker
				ilastLine = rect.Y + (bLastLine? rect.Height:0);
				DrawPositionMarker(this._DropPositionColor, ref rect);
				// Update drag&drop effect
				DragDropEffects ef= 
					(ModifierKeys & Keys.Control)!=0 ? 
					DragDropEffects.Copy : DragDropEffects.Move;
				// Re-checked on every DragOver so that pressing or releasing Control during the
				// drag switches between copy and move.
				e.Effect=ef;
			}
		}

		/// <summary>
		/// Mouse move event override.
		/// Check for the itemdrag situation and initiate drag-drop
		/// </summary>

		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseMove(e);
			//Check to see if the left mouse button is pressed
			// Check to see if the mouse point is on a different item.
			int index=this.IndexFromPoint(e.X, e.Y);
			// The drag starts only once the left button moves off the item it was pressed on, so a
			// plain click or checkbox toggle inside one item never starts a drag.
			if((MouseButtons.Left==Control.MouseButtons) && 
				(index!=idragItemIndex) && (idragItemIndex>-1) && (this.SelectedItem != null)) 
			{
				//set the current dropindex to -1 to show no drop occurred
				idropIndex=-1;
				//Create a new data object
				DataObject dobj=new DataObject(CheckedListItemFormat.Name, 
					new CheckedListItem(Items[idragItemIndex], 
					this.GetItemChecked(idragItemIndex)));
				//Start the drag drop operation
				DragDropEffects dde=DoDragDrop(dobj, 
					DragDropEffects.Copy | DragDropEffects.Move);
				//Check to see if the DND was successful and
				//if this is a move effect and the drop index is valid
				//remove the item from the list.
				if(dde==DragDropEffects.Move) 
				{
					// Dropping above the source item inserts a new entry before it and pushes the
					// original down one place. For example, dragging item 5 to index 2 puts the
					// original at 6, which is the index removed. A drop below the source leaves
					// its index unchanged.
					if (idropIndex>-1 && idragItemIndex>idropIndex) idragItemIndex++;
					this.Items.RemoveAt(idragItemIndex);
					// Mono keeps check marks per item object, so removing the original also
					// cleared the mark of the moved entry (the same object); set it again.
					CheckedListItem moved = (CheckedListItem)dobj.GetData(CheckedListItemFormat.Name);
					if (idropIndex>-1) this.SetItemChecked(this.Items.IndexOf(moved.m_item), moved.Checked);
				}
				//restore the dragItemIndex to the currently selected item
				this.idragItemIndex=this.SelectedIndex;
			} 
		}

		/// <summary>
		/// OnDragEnter event override
		/// Determines type of data object being dragged.
		/// Determines drag-drop copy/move effect.
		/// </summary>

		protected override void OnDragEnter(System.Windows.Forms.DragEventArgs e)
		{
			//call the base class method 
			base.OnDragEnter(e);
			//check to make sure that the correct data format is being dragged
			if(e.Data.GetDataPresent(CheckedListItemFormat.Name, false)) 
			{
				//If the control key is pressed while dropping, copy the item
				//if not the data will be moved.
				DragDropEffects ef=
					(ModifierKeys & Keys.Control)!=0 ?
					DragDropEffects.Copy : DragDropEffects.Move;
				e.Effect = ef;
			} 
			else 
			{ //If wrong format reject the drop operation
				// Any data not in CheckedListItemFormat, including drags from other applications,
				// is refused. DragOver then skips drawing the marker because the effect is None.
				e.Effect = DragDropEffects.None;
			}
			//turn off the drag line display
			this.ilastLine= -1;
		}

		/// OnDragLeave event override. 
		/// Removes currect drop position marker.
		protected override void OnDragLeave(System.EventArgs e)
		{
			//Call the base class OnDragLeave method
			base.OnDragLeave(e);
			//Check to see if a draw  position is displayed
			if (ilastLine > -1) 
			{
				//Get the drop position rectangle
				Rectangle rect = this.Items.Count > 0 ? this.GetItemRectangle(0) : this.ClientRectangle;
				//Remove the drop position marker
				DrawPositionMarker(BackColor, ref rect);
			}
		}
		/// <summary>
		/// OnDragDrop event override.
		/// If a valid drop operation occurred insert the dropped item 
		/// into the drop position in the list.
		/// Also sets selection on the inserted item.
		/// </summary>

		protected override void OnDragDrop(System.Windows.Forms.DragEventArgs e)
		{
			CheckedListItem ci = null;
			//Call the base class drop event
			base.OnDragDrop(e);
			if(e.Effect==DragDropEffects.Move || e.Effect == DragDropEffects.Copy) 
			{
				//Get the drop position
				Point loc=this.PointToClient(new Point(e.X, e.Y));
				// In the same list, the original item is still present at this point. It is
				// removed in OnMouseMove only after DoDragDrop returns.
				int index=this.IndexFromPoint(loc);
				//If a valid drop position, insert at the specified index.
				if(index>-1 && index<Items.Count) 
				{
					//get the data from the data object.
					ci=(CheckedListItem)e.Data.GetData(CheckedListItemFormat.Name);
					//Insert the new item into the list
					Items.Insert(index, ci.m_item);
					// The check state travels with the item, so a moved or copied entry keeps its
					// checkmark.
					this.SetItemChecked(index, ci.Checked);
					//set the drop index to the insert position for accurate  
					//drag move removal
					idropIndex=index;
				} 
                    
				else 
				{//if not a valid drop position add the item to the end of the list.
					ci= (CheckedListItem)e.Data.GetData(CheckedListItemFormat.Name);
					// Add returns the new index, which is the last position. This keeps
					// SelectedIndex and idropIndex pointing at the appended item.
					index=this.Items.Add(ci.m_item);
					this.SetItemChecked(index, ci.Checked);
					idropIndex=index;
				}
				//Set the selected to the new inserted one
				this.SelectedIndex=index;

				// Call method to Raise ItemPositionChanged event

				OnItemPositionChanged(new CheckedListItemDraggedEventArgs(ci.m_item, idragItemIndex,
					idropIndex));
			}
		                
		}
		#endregion

		#region Event broadcasters
		protected virtual void OnItemPositionChanged(CheckedListItemDraggedEventArgs args)
		{
			// The delegate is read directly without a copy, so this assumes handlers are added and
			// removed only on the UI thread.
			if(ItemPositionChanged!=null)
				ItemPositionChanged(this, args);

		}

		#endregion
	}
}
