// The host's start: boots the game, runs the loading into the lobby, and with --stage ID plays that
// stage's battle until it ends (or a frame limit), then quits as Unity would so the archive is saved.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int stage = 0;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--stage") stage = int.Parse(args[i + 1]);
        }

        GameHost.Boot();
        if (!GameHost.RunUntil(GameHost.InLobby, 30 * 120))
        {
            Console.WriteLine("[host] the lobby was not reached");
            return 1;
        }
        PlayerSelf player = PlayerSelf.Instance;
        Console.WriteLine("[host] tables loaded: " + DataSource.vfMap.Count);
        Console.WriteLine(string.Format("[host] lobby entered: gold {0}, diamonds {1}, heroes {2}", player.Gold, player.Diamond, player.GetPartnersCount()));

        if (stage != 0)
        {
            int goldBefore = player.Gold;
            if (player.GetFightPartnerIds().All(id => id == 0))
            {
                // A new player's lineup is empty: take the owned heroes, as tapping them in the
                // hero select panel before the fight would.
                player.SetPartnersForFight(player.GetPartnersIdBySort().Take(player.mPForFightNew.Length).ToArray());
            }
            GameHost.EnterStage(stage);
            Client client = GameSystem.Instance.mClient;
            GameHost.RunUntil(() => client.mCurrentGameMode is BattleMode && client.mCurrentGameMode.GetGameScene() != null && client.mRoleManager.GetAllPartnersInBattle().Count > 0, 30 * 30);
            Console.WriteLine(string.Format("[host] battle {0}: heroes {1}", stage, string.Join(", ", client.mRoleManager.GetAllPartnersInBattle().Select(p => p.EId))));

            int enemies = -1;
            bool over = GameHost.RunUntil(() =>
            {
                int alive = client.mRoleManager.GetEnemyAliveCount();
                if (alive != enemies)
                {
                    Console.WriteLine(string.Format("[host] t={0:F1}s enemies alive {1}, heroes alive {2}", Time.time, alive, client.mRoleManager.GetPartnerAliveCount()));
                    enemies = alive;
                }
                return GameHost.BattleOver();
            }, 30 * 600);
            BattleMode battle = client.mCurrentGameMode as BattleMode;
            string result = !over ? "frame limit reached" : battle.mStatistic.Stars > 0 ? "victory, stars " + battle.mStatistic.Stars : "failure";
            Console.WriteLine(string.Format("[host] battle {0} ended: {1}, time {2:F1}s, gold {3} -> {4}", stage, result, battle.mStatistic.BattleTime, goldBefore, player.Gold));
        }

        FrameClock.Quit();
        Console.WriteLine("[host] quit: archive saved");
        return 0;
    }
}
