/*
 * Reads one report through LastGameInfo.Load, prints its summary values and boss names, then walks
 * the accolades, the mission bag entries, the teams with their players, and the timeline events,
 * one line each.
 */
using HuntShowdownStatsTracker.Lib;

// Loads the match report named by the first argument and prints what the library reads from it.
var info = LastGameInfo.Load(args[0]);

Console.WriteLine($"ID: {info.ID}");
Console.WriteLine($"Version: {info.Version}, teams: {info.NumberOfTeams}, accolades: {info.NumberOfAccolades}, entries: {info.NumberOfMissionBagEntries}");
Console.WriteLine($"Quick play: {info.IsQuickPlay}, bounty hunt: {info.IsBountyHunt}, hunter dead: {info.IsHunterDead}");
Console.WriteLine($"FBE bonus: {info.IsFbeBonusEnabled}, hunter XP bonus: {info.FbeHunterXpBonus}, gold bonus: {info.FbeGoldBonus}");
Console.WriteLine($"Bosses: {string.Join(", ", info.Bosses.Select(b => b.Name))}");
// The null-forgiving operator assumes Load filled Accolades, Entries and Teams, while Bosses and
// Events are used without it.
foreach (var a in info.Accolades!)
{
    Console.WriteLine($"Accolade {a.Header} ({a.Category}): xp {a.XP}, hunter xp {a.HunterXP}, bloodline xp {a.BloodlineXP}, gold {a.Gold}, bounty {a.Bounty}");
}
foreach (var e in info.Entries!)
{
    Console.WriteLine($"Entry {e.UiName} ({e.Category}): {e.Amount} {e.UiName2}");
}
foreach (var t in info.Teams!)
{
    Console.WriteLine($"Team {t.No}{(t.OwnTeam ? " (own)" : "")}: MMR {t.MMR}, {t.NumberOfPlayers} players");
    foreach (var p in t.Players)
    {
        Console.WriteLine($"  {p.BloodlineName}: MMR {p.MMR}, profile {p.ProfileID}");
    }
}
foreach (var e in info.Events)
{
    // The escaped colon prints literally, so each event shows as minutes:seconds with no hours.
    Console.WriteLine($"{e.Timestamp:mm\\:ss} {e.Event} {e.Player.BloodlineName}");
}
