/*
 * Holds the upload timing as four separate flags, an interval and a daily time window; nothing
 * here keeps the flags mutually exclusive, and Interval starts at 0.
 */
using System;
using System.Xml.Serialization;

namespace ElriFen.OutlookIntegration.Common.Model
{
    public class UploadSchedule
    {
        private bool isManual = false;

        private bool isMinutely = false;

        private bool isHourly = false;

        private bool isDaily = false;

        private int interval;

        /// <summary>
        /// Both ends of the window start at the same noon timestamp, so the window is empty until
        /// set.
        /// </summary>
        private DateTime dailyStartTime = new DateTime(1753, 1, 1, 12, 0, 0);

        private DateTime dailyEndTime = new DateTime(1753, 1, 1, 12, 0, 0);

        public bool IsManual
        {
            get { return isManual; }
            set { isManual = value; }
        }
        public bool IsMinutely
        {
            get { return isMinutely; }
            set { isMinutely = value; }
        }
        public bool IsHourly
        {
            get { return isHourly; }
            set { isHourly = value; }
        }
        public bool IsDaily
        {
            get { return isDaily; }
            set { isDaily = value; }
        }
        public Int32 Interval
        {
            get { return interval; }
            set { interval = value; }
        }
        public DateTime DailyStartTime
        {
            get { return dailyStartTime; }
            set { dailyStartTime = value; }
        }
        public DateTime DailyEndTime
        {
            get { return dailyEndTime; }
            set { dailyEndTime = value; }
        }

        /// <summary>
        /// Resets no field; it only swaps the window ends when the start is later than the end, so
        /// afterwards DailyStartTime is not after DailyEndTime. Example: 18:00 to 09:00 on the same
        /// date becomes 09:00 to 18:00. The comparison includes the date part as well as the time
        /// of day.
        /// </summary>
        public void Clear()
        {
            if (DailyStartTime.CompareTo(DailyEndTime)>0)
            {
                DateTime temp=DailyStartTime;
                DailyStartTime = DailyEndTime;
                DailyEndTime = temp;
            }
        }
    }
}
