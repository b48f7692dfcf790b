/*
 * The seven states the info panel can be set to.
 */
namespace UI
{
    public enum InfoPanelState { RULES, PAYSLIP, HISTORY, UNCLAIM, RESULT, REPORT, SUMMARY }
}
