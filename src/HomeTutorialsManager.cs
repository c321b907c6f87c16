using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Decides on the home screen which single tutorial to show, checking lineup, then recruit, then
/// skills.
/// </summary>
public class HomeTutorialsManager : MonoBehaviour
{
    public FTBTutorialSystem lineupTuto = null;
    public FTBTutorialSystem recruitTuto = null;
    public FTBTutorialSystem skillsTuto = null;

    public static HomeTutorialsManager instance;

    public static List<HomeTutorialEnum> tutorialsDoneSession = new List<HomeTutorialEnum>();

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        StartCoroutine(HomeWasLoadedRoutine());
    }

    IEnumerator HomeWasLoadedRoutine()
    {
        //Small delay before showing tutorial
        yield return new WaitForSeconds(1);
        OnHomeWasLoaded();
    }

    private void OnHomeWasLoaded()
    {
        // No tutorial is shown while an overlay or the gacha section is open.
        if (OverlayManager.instance.activeOverlays > 0)
        {
            return;
        }

        if (Home.instance.gachaSection.GetActive())
        {
            return;
        }

        bool tutoStarted = CheckLineupTutorial();
        if (tutoStarted)
        {
            return;
        }

        tutoStarted = CheckRecruitTutorial();
        if(tutoStarted)
        {
            return;
        }

        tutoStarted = CheckSkillsTutorial();
        if (tutoStarted)
        {
            return;
        }

    }

    private bool CheckLineupTutorial()
    {
        if (!MustDoTutorial(HomeTutorialEnum.Lineup))
        {
            return false;
        }

        //If we have an uninitialized or benched card, show tuto
        if (User.instance.HasLineableCard())
        {
            lineupTuto.gameObject.SetActive(true);
            // The tutorial is reported as done as soon as it starts, so closing the app midway
            // does not bring it back.
            Services.instance.SendTutorialDone((int)HomeTutorialEnum.Lineup);
            // The session list blocks a repeat before the server data is refreshed.
            tutorialsDoneSession.Add(HomeTutorialEnum.Lineup);
            return true;
        }
        return false;
    }

    private bool CheckRecruitTutorial()
    {
        if (!MustDoTutorial(HomeTutorialEnum.Recruit))
        {
            return false;
        }

        bool hasEnoughCredits = RecruitController.CanOpenFirstGacha();
        if(hasEnoughCredits)
        {
            recruitTuto.gameObject.SetActive(true);
            Services.instance.SendTutorialDone((int)HomeTutorialEnum.Recruit);
            tutorialsDoneSession.Add(HomeTutorialEnum.Recruit);
            return true;
        }

        return false;
    }

    private bool CheckSkillsTutorial()
    {
        if (!MustDoTutorial(HomeTutorialEnum.Skills))
        {
            return false;
        }

        bool hasUninitializedSkill = User.instance.HasLineableSkill(null);
        if (hasUninitializedSkill)
        {
            skillsTuto.gameObject.SetActive(true);
            Services.instance.SendTutorialDone((int)HomeTutorialEnum.Skills);
            tutorialsDoneSession.Add(HomeTutorialEnum.Skills);
            return true;
        }

        return false;
    }

    //Al finalizar cada tutorial llamaremos al servidor para decir que ya no se vuelva a verificar
    //Además también lo agregamos a la var tutorialsDoneSession para que no vuelva a aparecer hasta que haga login de nuevo
    public void TutorialHecho(HomeTutorialEnum tuto)
    {
        tutorialsDoneSession.Add(tuto);
        Services.instance.SendTutorialDone((int)tuto);
    }

    //Verify that user didnt fininsh tutorial on a past session and that tutorial is activee in config
    private bool MustDoTutorial(HomeTutorialEnum tutorial)
    {
        // A tutorial is due only when the player has not done it and the config enables it.
        return !HasUserDoneTutorial(tutorial) && Config.IsTutorialActive((int)tutorial);
    }

    private bool HasUserDoneTutorial(HomeTutorialEnum tutorial)
    {
        // Missing server data counts as not done from the server; only the session list is
        // checked then.
        if(User.instance.tutorialsData == null)
        {
            return tutorialsDoneSession.Contains(tutorial);
        }

        for(int i = 0; i < User.instance.tutorialsData.Count;i++)
        {
            if(User.instance.tutorialsData[i].AsInt == (int)tutorial)
            {
                return true;
            }
        }

        //Si ya hemos realizado algun tutorial en otro momento de la serion se retorna true
        for(int i = 0;i< tutorialsDoneSession.Count;i++)
        {
            if(tutorialsDoneSession[i] == tutorial)
            {
                return true;
            }
        }

        return false;
    }
}
