/*
 * Holds seven independent string slots, MethodCullType1 through MethodCullType7, and can produce a
 * separate copy of itself through ICloneable.
 */
using System;

namespace Ixrerex.Model
{
    public class MethodCullType:ICloneable
    {
        public string MethodCullType1 { get; set; }
        public string MethodCullType2 { get; set; }
        public string MethodCullType3 { get; set; }
        public string MethodCullType4 { get; set; }
        public string MethodCullType5 { get; set; }
        public string MethodCullType6 { get; set; }
        public string MethodCullType7 { get; set; }

        /// <summary>
        /// Returns object, as ICloneable requires, so callers must cast the result back to
        /// MethodCullType.
        /// </summary>
        public object Clone()
        {
            // Each slot gets the same treatment. A null slot stays null, because string.Copy
            // throws ArgumentNullException on null. Any other slot gets a new string instance with
            // the same text. For example, a slot holding "A" becomes a distinct "A", so the clone
            // shares no string references with this object.
            return new MethodCullType
                       {
                           MethodCullType1 = this.MethodCullType1 == null ? null : string.Copy(this.MethodCullType1),
                           MethodCullType2 = this.MethodCullType2 == null ?
                               null : string.Copy(this.MethodCullType2),
                           MethodCullType3 = this.MethodCullType3 == null ?
                               null : string.Copy(this.MethodCullType3),
                           MethodCullType4 = this.MethodCullType4 == null ?
                               null : string.Copy(this.MethodCullType4),
                           MethodCullType5 = this.MethodCullType5 == null ?
                               null : string.Copy(this.MethodCullType5),
                           MethodCullType6 = this.MethodCullType6 == null ?
                               null : string.Copy(this.MethodCullType6),
                           MethodCullType7 = this.MethodCullType7 == null ?
                              null : string.Copy(this.MethodCullType7)
                       };
        }
    }
}
