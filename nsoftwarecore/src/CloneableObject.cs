/*
 * Supplies a base class whose default Clone returns a shallow field-by-field copy of the object.
 */
using System;
using System.Net.Sockets;

#pragma warning disable  0103
#pragma warning disable  1591
#pragma warning disable  0168

namespace nsoftware.core {
   /// <summary>
   /// MemberwiseClone copies references as-is, so the original and the clone share referenced
   /// objects unless a subclass overrides Clone.
   /// </summary>
   internal abstract class CloneableObject : BaseObject, System.ICloneable { public virtual object Clone() { return MemberwiseClone(); }
	#pragma warning restore
}

}
