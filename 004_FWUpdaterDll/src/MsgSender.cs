/*
 * Integer codes for user messages: one message id, three message kinds, step statuses 1 to 8 and
 * failure codes 11 to 18.
 */
namespace FWUpdaterDll
{
    public class MsgSender
    {
        public const int MSG_USER_EVENT = 0x8001;
        public const int MSG_UPDATING_STATUS = 1;
        public const int MSG_UPDATEEND_STATUS = 0;
        public const int MSG_ENABLEISP_STATUS = 2;
        /// <summary>
        /// Values repeat across groups, such as 1 for both MSG_UPDATING_STATUS and
        /// MSG_STATUS_ENTERISP, so the group has to come from context.
        /// </summary>
        public const int MSG_STATUS_ENTERISP = 1;
        public const int MSG_STATUS_SENDSPECIAL = 2;
        public const int MSG_STATUS_GETFLASHID = 3;
        public const int MSG_STATUS_ENABLEWP = 4;
        public const int MSG_STATUS_DISABLEBLOCK = 5;
        public const int MSG_STATUS_GETEDID = 6;
        public const int MSG_STATUS_GETCOLORTEMP = 7;
        public const int MSG_STATUS_GETFACTORYSN = 8;
        /// <summary>
        /// Each failure code is ten above the status in the same position, for example
        /// MSG_STATUS_ENABLEWP 4 and MSG_FAIL_ENABLEWP 14.
        /// </summary>
        public const int MSG_FAIL_ENTERISP = 11;
        public const int MSG_FAIL_SENDSPECIAL = 12;
        public const int MSG_FAIL_GETFLASHID = 13;
        public const int MSG_FAIL_ENABLEWP = 14;
        public const int MSG_FAIL_DISABLEBLOCK = 15;
        public const int MSG_FAIL_READEDID = 16;
        public const int MSG_FAIL_READCOLORTEMP = 17;
        public const int MSG_FAIL_READEDIDSN = 18;
    }
}
