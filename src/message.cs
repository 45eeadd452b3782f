/*
 * Holds the program's user-facing text. Each static field copies one localized string from the
 * project resources, so other code reads it from Message instead of calling the resource class
 * directly.
 */
namespace AutomaticScreenshotoConverter
{
    class Message
    {
        /// <summary>
        /// Instances carry no state because every member is static, so this constructor has no
        /// effect.
        /// </summary>
        public Message() { }

        /// <summary>
        /// Static readonly fields are read once, when the class is first used, so a UI culture
        /// change after that point does not change these strings.
        /// </summary>
        public static readonly string error = Properties.Resources.error;
        public static readonly string info_text = Properties.Resources.info_text;
        public static readonly string info = Properties.Resources.info;
        public static readonly string not_config = Properties.Resources.not_config;
        public static readonly string source_not_found = Properties.Resources.source_not_found;
        public static readonly string dest_not_found = Properties.Resources.dest_not_found;
        public static readonly string sd_same_location = Properties.Resources.sd_same_location;
        public static readonly string log_start = Properties.Resources.log_start;
        public static readonly string log_exit_now = Properties.Resources.log_exit_now;
        public static readonly string log_exit = Properties.Resources.log_exit;
        public static readonly string log_input_read_error = Properties.Resources.log_input_read_error;
        public static readonly string log_conflict_dest = Properties.Resources.log_conflict_dest;
        public static readonly string log_output = Properties.Resources.log_output;
        public static readonly string log_internal_error = Properties.Resources.log_internal_error;
        public static readonly string log_deleted = Properties.Resources.log_deleted;
        public static readonly string button_end = Properties.Resources.button_end;
        public static readonly string button_monitoring = Properties.Resources.button_monitoring;
    }
}
