/*
 * Holds nine guide sub-dialogs under one panel and exposes each through a read-only property. Init
 * creates every sub-dialog and binds it to the panel child with the matching name. AfterShow hides
 * them all, so the dialog opens with no guide showing. The two raycast methods switch whether the
 * panel's canvas group catches pointer input.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideDialog : BaseDialog<GuideDialog>
{
    private GuideOpenMainmenuSubDialog _guideOpenMainmenu;

    private GuideOpenEnterTaskSubDialog _guideOpenEnterTask;

    private GuideBeltUpSubDialog _guideBeltUp;

    private GuideSelectGearToDSubDialog _guideSelectGearToD;

    private GuideMiniGameSubDialog _guideMiniGame;

    private GuideBackHospitalSubDialog _guideBackHospital;

    private GuideGoGarageSubDialog _guideGoGarage;

    private GuideInGarageSubDialog _guideInGarage;

    private GuideBackToFreeSubDialog _guideBackToFree;

    /// <summary>
    /// These properties return null until Init has run, because the fields are only assigned there.
    /// </summary>
    public GuideOpenMainmenuSubDialog GuideOpenMainmenu
    {
        get { return _guideOpenMainmenu; }
    }

    public GuideOpenEnterTaskSubDialog GuideOpenEnterTask
    {
        get { return _guideOpenEnterTask; }
    }

    public GuideBeltUpSubDialog GuideBeltUp
    {
        get { return _guideBeltUp; }
    }

    public GuideSelectGearToDSubDialog GuideSelectGearToD
    {
        get { return _guideSelectGearToD; }
    }

    public GuideMiniGameSubDialog GuideMiniGame
    {
        get { return _guideMiniGame; }
    }

    public GuideBackHospitalSubDialog GuideBackHospital
    {
        get { return _guideBackHospital; }
    }

    public GuideGoGarageSubDialog GuideGoGarage
    {
        get { return _guideGoGarage; }
    }

    public GuideInGarageSubDialog GuideInGarage
    {
        get { return _guideInGarage; }
    }

    public GuideBackToFreeSubDialog GuideBackToFree
    {
        get { return _guideBackToFree; }
    }


    /// <summary>
    /// Each child is looked up by exact name under PanelTran. If a name is missing, Find returns
    /// null, reading gameObject throws, and the remaining sub-dialogs are left unassigned.
    /// </summary>
    public override void Init()
    {
        base.Init();

        _guideOpenMainmenu = new GuideOpenMainmenuSubDialog();
        _guideOpenMainmenu.BindSubDialog(PanelTran.Find("GuideOpenMainmenu").gameObject);

        _guideOpenEnterTask = new GuideOpenEnterTaskSubDialog();
        _guideOpenEnterTask.BindSubDialog(PanelTran.Find("GuideOpenEnterTask").gameObject);

        _guideBeltUp = new GuideBeltUpSubDialog();
        _guideBeltUp.BindSubDialog(PanelTran.Find("GuideBeltUp").gameObject);

        _guideSelectGearToD = new GuideSelectGearToDSubDialog();
        _guideSelectGearToD.BindSubDialog(PanelTran.Find("GuideSelectGearToD").gameObject);

        _guideMiniGame = new GuideMiniGameSubDialog();
        _guideMiniGame.BindSubDialog(PanelTran.Find("GuideMiniGame").gameObject);

        _guideBackHospital = new GuideBackHospitalSubDialog();
        _guideBackHospital.BindSubDialog(PanelTran.Find("GuideBackHospital").gameObject);

        _guideGoGarage = new GuideGoGarageSubDialog();
        _guideGoGarage.BindSubDialog(PanelTran.Find("GuideGoGarage").gameObject);

        _guideInGarage = new GuideInGarageSubDialog();
        _guideInGarage.BindSubDialog(PanelTran.Find("GuideInGarage").gameObject);

        _guideBackToFree = new GuideBackToFreeSubDialog();
        _guideBackToFree.BindSubDialog(PanelTran.Find("GuideBackToFree").gameObject);

    }

    public override void AfterShow()
    {
        base.AfterShow();
        // Runs after the base show logic, so every guide starts hidden each time the dialog opens.
        HideAllGuide();
    }

    public override void AfterHide()
    {
        base.AfterHide();
        // Only the main menu guide is hidden here. The other eight keep their visibility until
        // HideAllGuide runs, which AfterShow calls on the next show.
        _guideOpenMainmenu.Hide();
    }

    public void HideAllGuide()
    {
        _guideOpenMainmenu.Hide();
        _guideOpenEnterTask.Hide();
        _guideBeltUp.Hide();
        _guideSelectGearToD.Hide();
        _guideMiniGame.Hide();
        _guideBackHospital.Hide();
        _guideGoGarage.Hide();
        _guideInGarage.Hide();
        _guideBackToFree.Hide();
    }

    public void CloseBlockRaycast()
    {
        // With blocksRaycasts false, the canvas group and its children stop intercepting pointer
        // events, so clicks reach UI behind the guide. OpenBlockRaycast sets it back to true.
        _canvasGroup.blocksRaycasts = false;
    }

    public void OpenBlockRaycast()
    {
        _canvasGroup.blocksRaycasts = true;
    }
}
