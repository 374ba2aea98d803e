/*
 * Two playable sides, with Humans as 0 and Orcs as 1.
 */
namespace WinWar.Core.Api.Common.Enums
{
    public enum Race
    {
        Humans,
        
        Orcs
    }
}
