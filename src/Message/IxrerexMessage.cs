/*
 * Messenger payload made of a string Type and an optional Data object. The constants below give
 * ready-made Type values: the Destination ones name view-model targets, and the rest name actions
 * or state changes.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Ixrerex.Message
{
    public class IxrerexMessage : MessageBase
    {
        #region Constants

        public const string DestinationMainVm = "DestinationMainVm";
        public const string DestinationDataEntryVm = "DestinationDataEntryVm";
        public const string DestinationDefaultsVm = "DestinationDefaultsViewVm";
        public const string DestinationImportFileVm = "DestinationImportFileVm";

        public const string OpenSystemDefaults = "OpenSystemDefaults";

        public const string LoadFile = "LoadFile";
        public const string LoadLegacyFile = "LoadLegacyFile";
        public const string LoadNew = "LoadNew";
        public const string CloseCurrentLoad = "CloseCurrentLoad";

        public const string UpdateMainTitle = "UpdateMainTitle";
        public const string IsDirty = "IsDirty";

        public const string AddNewLog = "AddNewLog";

        #endregion

        #region Constructors
        /// <summary>
        /// Data defaults to null, so a message that is only a signal needs just its type.
        /// </summary>
        public IxrerexMessage(string type, object data = null)
        {
            Type = type;
            Data = data;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Type and Data are public fields, so either can still be reassigned after construction.
        /// </summary>
        public string Type;
        public object Data;
        #endregion
    }
}
