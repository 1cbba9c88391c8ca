using System;


namespace AlriLin.Actor.Operator
{
	
	[Serializable]
	public sealed class Editable
	{

		///  maximum scale
		public float MaxScale { set; get; }
	    
		///  minimum scale
		public float MinScale { set; get; }
	    
		///  whether this entity is deletable
		public bool CanDelete { set; get; }
	    
		///  whether this entity is rotatable
		public bool CanRotate { set; get; }
	    
		///  whether this entity is scalable 
		public bool CanScale { set; get; }
	    
		///  whether this entity is movable
		public bool CanMove { set; get; }
	    
		///  whether this entity is controllable surface
		public bool CanFrontSurface { set; get; }
	    
		///  whether this entity is controllable surface
		public bool CanBackSurface { set; get; }

		public void SetAllBasicOptionDenied()
		{
			CanDelete = false;
			CanRotate = false;
			CanScale = false;
			CanMove = false;
			CanFrontSurface = false;
			CanBackSurface = false;
		}

		public void SetBasicOptionAllow()
		{
			CanDelete = true;
			CanRotate = true;
			CanScale = true;
			CanMove = true;
			CanFrontSurface = true;
			CanBackSurface = true;
		}
	}
}
