#region Using
using System.Collections.Generic;
#endregion
namespace iMulator
{
	public class ContainerFillerItem
	{
		private int scrollLocationWhenClicked;
		private FrameClickHandler filler;
		private string name;
		private Frame f;

		public int ScrollLocation
		{
			get {return scrollLocationWhenClicked;}
			set {scrollLocationWhenClicked = value;}
		}
		
		public FrameClickHandler Filler
		{
			get {return filler;}
			set {filler = value;}
		}
		
		public string Name
		{
			get {return name;}
			set {name = value;}
		}
		
		public Frame F
		{
			get {return f;}
			set {f = value;}
		}
		
		public ContainerFillerItem(FrameClickHandler Filler,Frame f,string name)
		{
			this.ScrollLocation = this.ScrollLocation;
			this.Filler = Filler;
			this.F = f;
			this.Name = name;
		}
	}
	/// <summary>
	/// Stack of visited frames, newest last; each entry keeps how to refill its frame and where it
	/// was scrolled.
	/// </summary>
	public class ContainerFillerLogger
	{
		List<ContainerFillerItem> list = new List<ContainerFillerItem>();
		public void Add(FrameClickHandler Filler,Frame f,string name) // add an item
		{	
			list.Add(new ContainerFillerItem(Filler,f,name));
		}
		public void SetLatestScroll(int Scroll) // will set the latest scroll location of the latest item on the stack
		{
			// With an empty stack the scroll value is silently dropped.
			if (list.Count > 0)
			{
				list[list.Count - 1].ScrollLocation = Scroll;
			}
		}
		public string GetUpperName() // will get the name of the item below the top one
		{
			if (list.Count > 1)
			{
				return list[list.Count - 2].Name;
			}
			else
				return "";
		}
		public void Clear() // delete all items
		{
			list.Clear();
		}
		public void UpOneLevel(FrameContainer ContainerToScroll) // will navigate back to the previous item and scroll to its original position
		{
			// The bottom entry is never removed, so going up from the root refills the root again.
			if (list.Count > 1) // drop the current level
			{
				list.RemoveAt(list.Count - 1);
			}
			if (list.Count > 0)
			{
				var e = list[list.Count - 1]; // get the filling mechanism of that frame
				e.Filler(e.F, false, false); // tell it to fill its content
				
				// Set after the refill so the position applies to the newly filled content.
				ContainerToScroll.ScrollPosition = e.ScrollLocation; // restore its scroll position
				
				ContainerToScroll.Refresh(); // force the window to refresh to be able to see the scrolled content
			}
		}
	}
}
