using Aptitude;

namespace DC1
{
    // A seat of the Double Chance board, "00"-"99" (SeatButton).
    public class ButtonDC : SeatButton { }
}
