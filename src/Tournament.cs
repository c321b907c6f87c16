using UnityEngine;
using System.Collections.Generic;
using System;
using SimpleJSON;

public class Tournament
{
    public static TournamentStatus status = TournamentStatus.unregistered;
    public static TournamentRound round = TournamentRound.quarterFinals;
    public static TournamentRoundStatus roundStatus = TournamentRoundStatus.notPlayed;
    public static List<KeyValuePair<int, CardData>> lineup = new List<KeyValuePair<int, CardData>>();

    private static List<KeyValuePair<int[], List<RewardPRINOTRA>>> rewardsList =
        new List<KeyValuePair<int[], List<RewardPRINOTRA>>>();

    public static List<RewardPRINOTRA> currentRewards = new List<RewardPRINOTRA>();
    private static List<RewardPRINOTRA> rewardList = new List<RewardPRINOTRA>();
    public static List<int[]> randomOptions = new List<int[]>();

    public static int numWins = 0;
    public static int numLosses = 0;
    public static int maxWins = 0;
    public static int maxLosses = 0;

    public static List<string> rivalImages;

    public static SimpleJSON.JSONNode rewardsData;

    // Se inicializa el torneo con los datos de la API
    public static void Init(SimpleJSON.JSONNode data)
    {
        // The reward tiers are rebuilt from rewardsData, not from data, so rewardsData must be set
        // before Init is called.
        rewardsList = new List<KeyValuePair<int[], List<RewardPRINOTRA>>>();

        foreach (JSONNode tier in rewardsData.Childs)
        {
            // Calculamos qué número de victorias corresponde a esa recompensa
            int[] interval = new int[2];
            // Each tier is an inclusive range of wins, from "from" to "to"; Int32.Parse throws if
            // either value is missing or not a number.
            interval[0] = Int32.Parse(tier["from"].Value);
            interval[1] = Int32.Parse(tier["to"].Value);

            List<RewardPRINOTRA> tierRewards = new List<RewardPRINOTRA>();
            // Por cada conjunto de victorias, hay una lista de recompensas que añadimos
            foreach (JSONNode reward in tier["reward"].Childs)
            {
                // Obtenemos el tipo de recompensa y la cantidad
                RewardPRINOTRA newReward = new RewardPRINOTRA(reward);
                tierRewards.Add(newReward);
            }

            rewardsList.Add(new KeyValuePair<int[], List<RewardPRINOTRA>>(interval, tierRewards));
        }

        // With null data only the reward tiers are loaded, and the player's tournament state is
        // not changed.
        if (data == null) return;

        status = (TournamentStatus)Int32.Parse(data["status"].Value);

        string rivalIds = data["id_fb_rivals"].Value;
        numWins = data["wins"].AsInt;
        numLosses = data["loses"].AsInt;
        maxWins = data["maxWins"].AsInt;
        // A value of 0, or a missing field, falls back to 12 wins and 3 losses.
        if (maxWins == 0)
            maxWins = 12;
        maxLosses = data["maxLosses"].AsInt;
        if (maxLosses == 0)
            maxLosses = 3;

        if (status == TournamentStatus.started)
        {
            // The lineup is added to and never cleared, so calling Init again while started
            // repeats the cards.
            LoadLineup(data);
        }

        currentRewards = GetRewards(numWins);

        // Cargamos los ids de las imagenes de los rivales
        string[] split = { "," };
        // Empty entries are dropped, so "a,,b" gives two rival ids and an empty string gives none.
        string[] ids = rivalIds.Split(split, StringSplitOptions.RemoveEmptyEntries);

        rivalImages = new List<string>();
        foreach (string id in ids)
        {
            rivalImages.Add(id);
        }
    }
	
    // Carga el lineup del torneo desde el JSON de la API
    public static void LoadLineup(SimpleJSON.JSONNode data)
    {
        CardRepository repository = CardRepository.Instance;

        // Hacemos la carga de las cartas
        foreach (JSONNode json_data in data["lineup"].Childs)
        {
            // es 0 si no tiene nada que mostrar en ese slot
            if (json_data["id"].AsInt == 0)
                continue;

            // The same card object from the repository has its counter and shiny state changed
            // here.
            CardData card = repository.GetCardData(json_data["id"].AsInt);
            card.SetCounter(json_data["quantity"].AsInt);

            if (json_data["shiny"].AsInt == 1)
                card.SetAsShiny();

            lineup.Add(new KeyValuePair<int, CardData>(card.Id, card));
        }
    }

    public static void AddReward(RewardTypes rt, int cantidad)
    {
        rewardList.Add(new RewardPRINOTRA(rt, cantidad));
    }

    /// <summary>
    /// Returns the first tier whose inclusive range holds kWins. With no match it returns an empty
    /// list, not null; for example, with tiers 0-2 and 3-5, 4 wins gives the second tier.
    /// </summary>
    public static List<RewardPRINOTRA> GetRewards(int kWins)
    {
        List<RewardPRINOTRA> rewards = new List<RewardPRINOTRA>();

        // Iteramos con cada uno de los intervalos de victorias posibles
        for (int i = 0; i < rewardsList.Count; i++)
        {
            int startInterval = rewardsList[i].Key[0];   // Primer número del intervalo
            int endInterval = rewardsList[i].Key[1];   // Segundo número del intervalo

            // Sacamos las wins de ese intervalo y las metemos en la lista de recompensas
            if (kWins >= startInterval && kWins <= endInterval)
            {
                // This is the tier's own list and not a copy, so changes to the result change the
                // stored tier.
                rewards = rewardsList[i].Value;
                break;
            }
        }

        if (rewards == null)
        {
            Debug.LogError("ERROR: Devolviendo un objeto NULL");
        }

        return rewards;
    }

    public static List<RewardPRINOTRA> GetRewardList()
    {
        return rewardList;
    }

    public static List<KeyValuePair<int[], List<RewardPRINOTRA>>> GetRewardsList()
    {
        return rewardsList;
    }

    public static void SignIn()
    {
        status = TournamentStatus.picking;
    }

    public static void WinMatch()
    {
        numWins += 1;

        // The status changes only on an exact match, so the counters must start below their
        // maximums.
        if (numWins == maxWins)
        {
            status = TournamentStatus.finished;
        }
    }

    public static void DrawMatch()
    {
    }

    public static void LoseMatch()
    {
        numLosses += 1;

        if (numLosses == maxLosses)
        {
            status = TournamentStatus.finished;
        }
    }

    public static void CollectReward()
    {
        // Collecting the reward resets the status but not the win and loss counts; Init reloads
        // those.
        status = TournamentStatus.unregistered;
        GPGServices.AddTournamentPlayed();
    }
}
