/*
 * Names of PlayerPrefs keys whose presence alone switches game modes.
 */
namespace Module
{
    public class Const
    {
        public const string KEY_NEW_USER = "new_user";
        public const string KEY_AUTO_COLLECT = "auto_collect";
        public const string KEY_AUTO_MAKE = "auto_make";
    }
}
