/*
 * Turns a GameHistory into a plain-text slip and hands it to TicketPrinter.Printer under a name
 * built from the ticket id and the print type. The layout is fixed: a title picked by PrintType,
 * the header lines, one line per stake across the four bet lists, and the total. Claim slips then
 * add a WON line and cancel slips a REFUND line.
 */
using System.Collections.Generic;
using System.Text;
using Aptitude;
using GameUtil;
using UnityEngine;

namespace PrinterComponents
{
    public enum PrintType { NEW, REPRINT, CLAIM, CANCEL }

    // Lays out a ticket or a claim/cancel slip and hands it to the printer.
    public class PrintJob : MonoBehaviour
    {
        static readonly Dictionary<PrintType, string> titles = new Dictionary<PrintType, string>
        {
            { PrintType.NEW, "TICKET" }, { PrintType.REPRINT, "TICKET (REPRINT)" },
            { PrintType.CLAIM, "CLAIM SLIP" }, { PrintType.CANCEL, "CANCEL SLIP" },
        };

        public void CreateData(GameHistory gh, PrintType type)
        {
            var sb = new StringBuilder();
            // Every PrintType value has a title here, so this lookup finds a key for each of the
            // four.
            sb.AppendLine(titles[type]);
            sb.AppendLine("GAME: " + UIManager.Instance.gameType);
            sb.AppendLine("TICKET ID: " + gh.ticketId);
            sb.AppendLine("GAME ID: " + gh.gameId);
            sb.AppendLine("DRAW TIME: " + gh.DrawTime);
            sb.AppendLine("TICKET TIME: " + gh.ticketTime);
            sb.AppendLine("BETS:");
            foreach (var b in gh.BetS) sb.AppendLine("  " + b.seatNo + " x " + b.chips);
            foreach (var b in gh.BetD) sb.AppendLine("  " + b.seatNo + " x " + b.chips);
            foreach (var b in gh.BetT) sb.AppendLine("  " + b.seatNo + " x " + b.chips);
            // A group stake gets its groupID as a prefix when it has one: groupID "A", seatNo 5
            // and chips 10 print "  A 5 x 10".
            foreach (var b in gh.GroupBs) sb.AppendLine("  " + (string.IsNullOrEmpty(b.groupID) ? "" : b.groupID + " ") + b.seatNo + " x " + b.chips);
            sb.AppendLine("TOTAL: " + gh.playedChips);
            if (type == PrintType.CLAIM) sb.AppendLine("WON: " + gh.winChips);
            if (type == PrintType.CANCEL) sb.AppendLine("REFUND: " + gh.playedChips);
            // The name joins the id and the enum name: ticket 10001 printed as CLAIM gives
            // "10001-CLAIM".
            string file = TicketPrinter.Printer.Print(gh.ticketId + "-" + type, sb.ToString());
            Debug.Log("printed " + file);
        }
    }
}
