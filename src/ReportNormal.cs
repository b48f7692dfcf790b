// The report tab of the normal-play dialog: the same report over its two calendars.
public class ReportNormal : UI.Report
{
}
