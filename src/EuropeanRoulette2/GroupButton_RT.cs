namespace EuropeanRoulette2
{
    // An outside bet (RED, BLACK, ODD, EVEN, 1-18, 19-36, 1ST12, 2ND12, 3RD12, COL1-COL3): a Button_RT
    // whose GameObject name is both the seat and the group sent to the server.
    public class GroupButton_RT : Button_RT
    {
        protected override string Group { get { return gameObject.name; } }
    }
}
