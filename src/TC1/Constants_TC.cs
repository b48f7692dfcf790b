/*
 * Republishes two shared Constants messages under the TC1 namespace.
 */
using Aptitude;

namespace TC1
{
    public static class Constants_TC
    {
        public const string NOT_ENOUGH_POINTS = Constants.NOT_ENOUGH_POINTS;
        public const string MAX_LIMIT_REACHED = Constants.MAX_LIMIT_REACHED;
    }
}
