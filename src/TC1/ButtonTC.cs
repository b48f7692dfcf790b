using Aptitude;

namespace TC1
{
    // A seat of the Triple Chance boards (SeatButton).
    public class ButtonTC : SeatButton { }
}
