/*
 * Keeps two integer user defaults and a load file path, and can clone them.
 */
using System;

namespace Ixrerex.Model
{
    public class UserDefault:ICloneable
    {
        public int UserDefaultTopD { get; set; }
        public int UserDefaultLenghtClass { get; set; }
        public string UserLoadFilePath { get; set; }

        /// <summary>
        /// The integers copy by value. The path is copied with string.Copy only when it is not
        /// null.
        /// </summary>
        public object Clone()
        {
            return new UserDefault { UserDefaultTopD = this.UserDefaultTopD, UserDefaultLenghtClass = this.UserDefaultLenghtClass, UserLoadFilePath = this.UserLoadFilePath == null ? null : string.Copy(this.UserLoadFilePath) };
        }
    }
}
