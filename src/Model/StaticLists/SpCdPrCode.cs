/*
 * Holds an id, a code and a name, and clones itself.
 */
using System;

namespace Ixrerex.Model.StaticLists
{
    public class SpCdPrCode:ICloneable
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Id copies by value. Code and Name go through string.Copy only when not null, since it
        /// rejects null.
        /// </summary>
        public object Clone()
        {
            return new SpCdPrCode { Id = this.Id, Code = this.Code == null ? null : string.Copy(this.Code), Name = this.Name == null ? null : string.Copy(this.Name) };

        }
    }

}
