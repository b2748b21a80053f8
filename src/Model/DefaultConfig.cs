using System;

namespace Ixrerex.Model
{
    public class DefaultConfig : ICloneable
    {
        #region Fields
        #endregion

        #region Constructor

        /// <summary>
        /// Factory defaults, used when no user defaults are saved.
        /// </summary>
        public DefaultConfig()
        {
            Header = new Header
                         {
                             // Do not default Mill Code and Mill Name, if the user is scaling multiple mills they will choose the mill
                             // so defaulting won't save them any time and will create a situation where they could accidently use the
                             // wrong mill.
                             ConditionCode = "GR",
                             SpeciesCode = "SP",
                             ProductCode = "01",
                             SmallSawLog = false, TrimAllowance = false,
                             VolumeCalMethod = "S"
                         };

            // Default cull method id for each cull type 1 to 7, stored as text and parsed with
            // int.Parse when the cull types are built. Each default is in that type's allowed
            // list, and a new value must stay both numeric and allowed.
            MethodCullType = new MethodCullType
                                 {
                                     MethodCullType1 = "6",
                                     MethodCullType2 = "8",
                                     MethodCullType3 = "1",
                                     MethodCullType4 = "3",
                                     MethodCullType5 = "3",
                                     MethodCullType6 = "5",
                                     MethodCullType7 = "2"
            };

            UserDefault = new UserDefault();
        }
        #endregion

        #region Properties

        public Header Header { get; set; }
        public MethodCullType MethodCullType { get; set; }
        public UserDefault UserDefault { get; set; }
        #endregion

        /// <summary>
        /// Header, MethodCullType and UserDefault get their own copies, so editing a clone's header,
        /// cull methods or user defaults leaves the original alone.
        /// </summary>
        public object Clone()
        {
            var defaultConfig  = (DefaultConfig)MemberwiseClone();
            defaultConfig.Header = (Header)Header.Clone();
            defaultConfig.MethodCullType = (MethodCullType)MethodCullType.Clone();
            defaultConfig.UserDefault = (UserDefault)UserDefault.Clone();
            return defaultConfig;
        }
    }
}
