/*
 * Holds the details of one barcode found in a fax as plain strings: a key, read sequence and
 * direction, symbology, page number, and start and end coordinates in two sets, A and B. Each
 * value has a virtual setter and getter that store and return it unchanged, with no parsing or
 * checking, so numbers such as the page stay in whatever text form the caller gave. Nothing is set
 * at construction, so a getter returns null until its setter runs, and setters may be called in
 * any order.
 */
using System;
namespace telbeTo.Inbound
{
	/// <summary>
	/// Used to encapsulate a barcode found in a fax
	/// </summary>
	public class Barcode : telbeTo.Inbound.IBarcode
	{
		private System.String key;
		private System.String readSequence;
		private System.String readDirection;
		private System.String symbology;
		private System.String pageNumber;
		/// <summary>
		/// Coordinates are kept as text and never converted, so a caller comparing positions must
		/// parse them itself.
		/// </summary>
		private System.String xStartPointA;
		private System.String xStartPointB;
		private System.String yStartPointA;
		private System.String yStartPointB;
		private System.String xEndPointA;
		private System.String xEndPointB;
		private System.String yEndPointA;
		private System.String yEndPointB;
		
		/// <summary>
		/// Setters overwrite with no check, so passing null clears a value and a later call
		/// replaces an earlier one.
		/// </summary>
		public virtual void  SetKey(System.String key)
		{
			this.key = key;
		}
		
		public virtual void  SetReadSequence(System.String readSequence)
		{
			this.readSequence = readSequence;
		}
		
		public virtual void  SetReadDirection(System.String readDirection)
		{
			this.readDirection = readDirection;
		}
		
		public virtual void  SetSymbology(System.String symbology)
		{
			this.symbology = symbology;
		}
		
		public virtual void  SetPageNumber(System.String pageNumber)
		{
			this.pageNumber = pageNumber;
		}
		
		public virtual void  SetXStartPointA(System.String xStartPointA)
		{
			this.xStartPointA = xStartPointA;
		}
		
		public virtual void  SetXStartPointB(System.String xStartPointB)
		{
			this.xStartPointB = xStartPointB;
		}
		
		public virtual void  SetYStartPointA(System.String yStartPointA)
		{
			this.yStartPointA = yStartPointA;
		}
		
		public virtual void  SetYStartPointB(System.String yStartPointB)
		{
			this.yStartPointB = yStartPointB;
		}
		
		public virtual void  SetXEndPointA(System.String xEndPointA)
		{
			this.xEndPointA = xEndPointA;
		}
		
		public virtual void  SetXEndPointB(System.String xEndPointB)
		{
			this.xEndPointB = xEndPointB;
		}
		
		public virtual void  SetYEndPointA(System.String yEndPointA)
		{
			this.yEndPointA = yEndPointA;
		}
		
		public virtual void  SetYEndPointB(System.String yEndPointB)
		{
			this.yEndPointB = yEndPointB;
		}
		
		public virtual System.String GetKey()
		{
			return key;
		}
		
		public virtual System.String GetReadSequence()
		{
			return readSequence;
		}
		
		public virtual System.String GetReadDirection()
		{
			return readDirection;
		}
		
		public virtual System.String GetSymbology()
		{
			return symbology;
		}
		
		public virtual System.String GetPageNumber()
		{
			return pageNumber;
		}
		
		public virtual System.String GetXStartPointA()
		{
			return xStartPointA;
		}
		
		public virtual System.String GetXStartPointB()
		{
			return xStartPointB;
		}
		
		public virtual System.String GetYStartPointA()
		{
			return yStartPointA;
		}
		
		public virtual System.String GetYStartPointB()
		{
			return yStartPointB;
		}
		
		public virtual System.String GetXEndPointA()
		{
			return xEndPointA;
		}
		
		public virtual System.String GetXEndPointB()
		{
			return xEndPointB;
		}
		
		public virtual System.String GetYEndPointA()
		{
			return yEndPointA;
		}
		
		public virtual System.String GetYEndPointB()
		{
			return yEndPointB;
		}
		
		/// <summary>
		/// Hides Object.MemberwiseClone with a public virtual method that passes this to
		/// ObjectImpl.clone and then returns the base shallow copy, so the copy shares the same
		/// string references.
		/// </summary>
		public new virtual System.Object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
		
		/// <summary>
		/// The text comes from ObjectImpl.jloToString and does not list the barcode fields.
		/// </summary>
		public override System.String ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
	}
}
