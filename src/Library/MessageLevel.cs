namespace CyveVo.Library
{
    /// <summary>
    /// Used to break down the Errors to determine the type of error that has occured
    /// </summary>
    public enum MessageLevel
    {
        /// <summary>
        /// LOG_EMERG
        /// system is unusable
        /// </summary>
        Emergency = 0,

        /// <summary>
        /// LOG_ALERT
        /// action must be taken immediately
        /// </summary>
        Alert = 1,


        /// <summary>
        /// LOG_CRIT
        /// critical conditions
        /// </summary>
        Critical = 2,

        /// <summary>
        /// LOG_ERR
        /// error conditions
        /// </summary>
        Error = 3,

        /// <summary>
        /// LOG_WARNING
        /// warning conditions
        /// </summary>
        Warning = 4,

        /// <summary>
        /// LOG_NOTICE
        /// normal, but significant, conditions
        /// </summary>
        Notice = 5,

        /// <summary>
        ///  LOG_INFO
        /// informational messages
        /// </summary>
        Info = 6,

        /// <summary>
        /// LOG_DEBUG
        /// debugging messages
        /// </summary>
        Debug = 7
    }

}
