/*
 * Hosting state of an object: its staying days with a change event, plus hosted and lodged flags.
 */
using System;

namespace Com.Diluvian.Rooms.Hosting
{
    public interface I_Hostable
    {
        event Action OnStayingDayChange;
        int GetStayingDays();
        void SetStayingDays(int remainingDays);
        bool IsHosted();
        void SetHosted(bool hosted);
        bool IsLodged();
        void SetLodged(bool lodged);
    }
}
