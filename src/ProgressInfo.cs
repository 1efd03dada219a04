/*
 * Progress state that a worker updates and WaitForm's timer reads: done flag, maximum, current
 * step and message.
 */
namespace BaseLib
{
    public class ProgressInfo
    {
        public bool IsOver { get; set; }
        public int Max { get; set; }
        public int Cur { get; set; }
        public string Message { get; set; }
    }
}
