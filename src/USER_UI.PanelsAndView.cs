/*
 * Rebuilds ruined buildings as construction sites paid for in ICmoney, and puts buildings to sleep
 * or wakes them with their animations, lights, sound, energy and counters. It also drives the
 * research, 3D-print and airport panels of the properties window, and switches the camera mode,
 * camera light, pause and game speed. Most building actions work on the shared BuildHere selection
 * and charge CurrentTerra. Each money-spending path sets TerraCheck to 50 and adds the amount to a
 * Stats_RESERVED1 slot. Camera switches save the pan position first, because ChangeCamera replaces
 * H_camera.CurCamera.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class USER_UI : MonoBehaviour
{
    /// <summary>
    /// Rebuilds the selected ruin for a flat 500 ICmoney by putting a construction site of matching
    /// size in its place, then closes the properties window.
    /// </summary>
    public void RuinRebuild()
    {
        // Affordability is read from the ruin's own terra, while the charge below is taken from
        // CurrentTerra.
        if (BuildHere.MyTerra.ICmoney >= 500)
        {
            // Yaw and position are copied before BuildDestroy removes the ruin, so the site stands
            // exactly where the ruin stood and faces the same way.
            float rotY = BuildHere.transform.rotation.eulerAngles.y;
            Vector3 CopyPoint = BuildHere.transform.position;
            CurrentTerra.ICmoney -= 500;
            TerraCheck = 50f;
            // Slot 0 adds up ICmoney spent on ruin rebuilding; RuinRebuildAll adds its total to
            // the same slot.
            CurrentTerra.Stats_RESERVED1[0] += 500;
            H.Notify_add(false, Vector3.zero, singletone.ICmoneyIcon, 5f, false, "-500");
            H_Sound_Music.PlayClipAt(singletone.OtherSound[1], false, Vector3.zero, 1f, 3f, 25f);
            H_Sound_Music.PlayClipAt(singletone.OtherSound[1], false, Vector3.zero, 0.3f, 3f, 25f);

            // Size ID maps to the construction prefab index: 1→0, 2→1, 4→2, 6→3, 10→4, 11→5,
            // 12→12, 13→20, 3→6, 33→11.
            GameObject newBld = null;
            if (BuildHere.BldSizeID == 1) newBld = Instantiate(BuildUnderConstructPrefab[0], CopyPoint, Quaternion.Euler(0, rotY, 0));
            if (BuildHere.BldSizeID == 2) newBld = Instantiate(BuildUnderConstructPrefab[1], CopyPoint, Quaternion.Euler(0, rotY, 0));
            if (BuildHere.BldSizeID == 4) newBld = Instantiate(BuildUnderConstructPrefab[2], CopyPoint, Quaternion.Euler(0, rotY, 0));
            if (BuildHere.BldSizeID == 6) newBld = Instantiate(BuildUnderConstructPrefab[3], CopyPoint, Quaternion.Euler(0, rotY, 0));
            if (BuildHere.BldSizeID == 10) newBld = Instantiate(BuildUnderConstructPrefab[4], CopyPoint, Quaternion.Euler(0, rotY, 0));
            if (BuildHere.BldSizeID == 11) newBld = Instantiate(BuildUnderConstructPrefab[5], CopyPoint, Quaternion.Euler(0, rotY, 0));
            if (BuildHere.BldSizeID == 12) newBld = Instantiate(BuildUnderConstructPrefab[12], CopyPoint, Quaternion.Euler(0, rotY, 0));
            if (BuildHere.BldSizeID == 13) newBld = Instantiate(BuildUnderConstructPrefab[20], CopyPoint, Quaternion.Euler(0, rotY, 0));

            if (BuildHere.BldSizeID == 3) newBld = Instantiate(BuildUnderConstructPrefab[6], CopyPoint, Quaternion.Euler(0, rotY, 0));
            if (BuildHere.BldSizeID == 33) newBld = Instantiate(BuildUnderConstructPrefab[11], CopyPoint, Quaternion.Euler(0, rotY, 0));

            BLD newBldC = newBld.GetComponent<BLD>();
            // BuildWas of the ruin becomes BuildIt of the site, an index into
            // singletone.BuildPrefabs whose prices are read below.
            newBldC.BuildIt = BuildHere.BuildWas;
            //-----------------------ADJUST NEED--------------------------------
            if (Allow_FreeBuild == false)
            {
                // Tov_REQ gets the full build price per goods slot: 0 metal, 1 water, 2 zerno, 5
                // accum, 6 engine, 11 to 13 the other zerno kinds.
                newBldC.Tov_REQ[0] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_Metal;
                newBldC.Tov_REQ[1] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_Water;
                newBldC.Tov_REQ[2] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_Zerno;
                newBldC.Tov_REQ[5] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_Accum;
                newBldC.Tov_REQ[6] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_Engine;
                newBldC.Tov_REQ[11] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_ZernoGrapes;
                newBldC.Tov_REQ[12] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_ZernoSalad;
                newBldC.Tov_REQ[13] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_ZernoFruit;

                // Stock and TovVIRT both start at half the price, so a rebuilt ruin has half its
                // materials on hand. For example, a metal price of 40 gives a requirement of 40
                // with 20 already in stock.
                newBldC.Tov[0] = newBldC.TovVIRT[0] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_Metal / 2;
                newBldC.Tov[1] = newBldC.TovVIRT[1] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_Water / 2;
                newBldC.Tov[2] = newBldC.TovVIRT[2] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_Zerno / 2;
                newBldC.Tov[5] = newBldC.TovVIRT[5] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_Accum / 2;
                newBldC.Tov[6] = newBldC.TovVIRT[6] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_Engine / 2;
                newBldC.Tov[11] = newBldC.TovVIRT[11] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_ZernoGrapes / 2;
                newBldC.Tov[12] = newBldC.TovVIRT[12] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_ZernoSalad / 2;
                newBldC.Tov[13] = newBldC.TovVIRT[13] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_ZernoFruit / 2;
                //---NEW: 20.03.16----
                newBldC.Prod_REQ_ICmoney = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_ICmoney / 2;
                // A negative prefab price would give a negative requirement, so it is clamped to
                // zero.
                if (newBldC.Prod_REQ_ICmoney < 0) newBldC.Prod_REQ_ICmoney = 0;
            }


            // The ruin is removed only after its place and building type were copied onto the new
            // site.
            BuildHere.BuildDestroy(false, false, false, false);
            BuildProperties.SetActive(false);
            // Flags the interface for a refresh after the money and building list changed.
            NeedRefresh = true;
        }
        else
        {
            H.Message_Show("nomoney", "ok", null);

        }
    }
    /// <summary>
    /// Rebuilds every sleeping ruin of the selected building's terra in one payment. It takes three
    /// passes: price them, spawn the sites, then destroy the ruins.
    /// </summary>
    public void RuinRebuildAll()
    {
        int RestTerraIC = 0;
        // Only slots marked in AllBldsBOOL are looked at, and each ruin must also be sleeping. For
        // example, three sleeping ruins cost 1500. With none, the total is 0, the check passes and
        // "-0" is posted.
        for (int i = 0; i < BuildHere.MyTerra.AllBldsBOOL.Length; i++)
        {
            if (BuildHere.MyTerra.AllBldsBOOL[i])
                if (BuildHere.MyTerra.AllBlds[i].isRuin)
                    if (BuildHere.MyTerra.AllBlds[i].Sleep)
                        RestTerraIC = RestTerraIC + 500;

        }
        // The whole sum must be affordable before anything is built, so the rebuild never stops
        // halfway through for lack of money.
        if (BuildHere.MyTerra.ICmoney >= RestTerraIC)
        {
            TERRA myTR = BuildHere.MyTerra;

            // The spawn pass uses the same conditions as the pricing pass, so it builds exactly
            // the ruins that were paid for.
            for (int i = 0; i < myTR.AllBldsBOOL.Length; i++)
            {

                if (myTR.AllBldsBOOL[i])
                    if (myTR.AllBlds[i].isRuin)
                        if (myTR.AllBlds[i].Sleep)
                        {

                            float rotY = myTR.AllBlds[i].transform.rotation.eulerAngles.y;
                            Vector3 CopyPoint = myTR.AllBlds[i].transform.position;

                            GameObject newBld = null;
                            if (myTR.AllBlds[i].BldSizeID == 1) newBld = Instantiate(BuildUnderConstructPrefab[0], CopyPoint, Quaternion.Euler(0, rotY, 0));
                            if (myTR.AllBlds[i].BldSizeID == 2) newBld = Instantiate(BuildUnderConstructPrefab[1], CopyPoint, Quaternion.Euler(0, rotY, 0));
                            if (myTR.AllBlds[i].BldSizeID == 4) newBld = Instantiate(BuildUnderConstructPrefab[2], CopyPoint, Quaternion.Euler(0, rotY, 0));
                            if (myTR.AllBlds[i].BldSizeID == 6) newBld = Instantiate(BuildUnderConstructPrefab[3], CopyPoint, Quaternion.Euler(0, rotY, 0));
                            if (myTR.AllBlds[i].BldSizeID == 10) newBld = Instantiate(BuildUnderConstructPrefab[4], CopyPoint, Quaternion.Euler(0, rotY, 0));
                            if (myTR.AllBlds[i].BldSizeID == 11) newBld = Instantiate(BuildUnderConstructPrefab[5], CopyPoint, Quaternion.Euler(0, rotY, 0));
                            if (myTR.AllBlds[i].BldSizeID == 12) newBld = Instantiate(BuildUnderConstructPrefab[12], CopyPoint, Quaternion.Euler(0, rotY, 0));
                            if (myTR.AllBlds[i].BldSizeID == 13) newBld = Instantiate(BuildUnderConstructPrefab[20], CopyPoint, Quaternion.Euler(0, rotY, 0));
                            if (myTR.AllBlds[i].BldSizeID == 3) newBld = Instantiate(BuildUnderConstructPrefab[6], CopyPoint, Quaternion.Euler(0, rotY, 0));
                            if (myTR.AllBlds[i].BldSizeID == 33) newBld = Instantiate(BuildUnderConstructPrefab[11], CopyPoint, Quaternion.Euler(0, rotY, 0));

                            // From here each site is set up as in RuinRebuild: target type from
                            // BuildWas, full price as requirement, half already in stock.
                            BLD newBldC = newBld.GetComponent<BLD>();
                            newBldC.BuildIt = myTR.AllBlds[i].BuildWas;

                            if (Allow_FreeBuild == false)
                            {
                                //-----------------------ADJUST NEED--------------------------------
                                newBldC.Tov_REQ[0] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_Metal;
                                newBldC.Tov_REQ[1] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_Water;
                                newBldC.Tov_REQ[2] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_Zerno;
                                newBldC.Tov_REQ[5] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_Accum;
                                newBldC.Tov_REQ[6] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_Engine;
                                newBldC.Tov_REQ[11] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_ZernoGrapes;
                                newBldC.Tov_REQ[12] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_ZernoSalad;
                                newBldC.Tov_REQ[13] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_ZernoFruit;

                                newBldC.Tov[0] = newBldC.TovVIRT[0] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_Metal / 2;
                                newBldC.Tov[1] = newBldC.TovVIRT[1] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_Water / 2;
                                newBldC.Tov[2] = newBldC.TovVIRT[2] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_Zerno / 2;
                                newBldC.Tov[5] = newBldC.TovVIRT[5] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_Accum / 2;
                                newBldC.Tov[6] = newBldC.TovVIRT[6] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_Engine / 2;
                                newBldC.Tov[11] = newBldC.TovVIRT[11] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_ZernoGrapes / 2;
                                newBldC.Tov[12] = newBldC.TovVIRT[12] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_ZernoSalad / 2;
                                newBldC.Tov[13] = newBldC.TovVIRT[13] = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_ZernoFruit / 2;


                                //---NEW: 20.03.16----
                                newBldC.Prod_REQ_ICmoney = singletone.BuildPrefabs[newBldC.BuildIt].GetComponent<BLD>().BuildPrice_ICmoney / 2;
                                if (newBldC.Prod_REQ_ICmoney < 0) newBldC.Prod_REQ_ICmoney = 0;
                            }

                        }
            }

            // Ruins are destroyed in a separate pass after every site exists. DestroyImmediate,
            // unlike Destroy, removes them before ResetBldArray rebuilds the list on the next
            // line.
            for (int i = 0; i < myTR.AllBldsBOOL.Length; i++)
            {
                if (myTR.AllBldsBOOL[i])
                    if (myTR.AllBlds[i].isRuin)
                        if (myTR.AllBlds[i].Sleep)
                            DestroyImmediate(myTR.AllBlds[i].gameObject);
            }
            myTR.ResetBldArray();
            H_Sound_Music.PlayClipAt(singletone.OtherSound[1], false, Vector3.zero, 1f, 3f, 25f);
            H_Sound_Music.PlayClipAt(singletone.OtherSound[1], false, Vector3.zero, 0.3f, 3f, 25f);

            // Charged once for the whole batch, after the sites were spawned and the ruins
            // removed.
            CurrentTerra.ICmoney -= RestTerraIC;
            TerraCheck = 50f;
            CurrentTerra.Stats_RESERVED1[0] += RestTerraIC;
            H.Notify_add(false, Vector3.zero, singletone.ICmoneyIcon, 5f, false, "-" + RestTerraIC.ToString());

            BuildProperties.SetActive(false);
            NeedRefresh = true;
        }
        else
        {
            H.Message_Show("nomoney", "ok", null);

        }
    }
    /// <summary>
    /// Flips a building between working and sleeping and brings its visuals, sound, energy output,
    /// counters and button label in line with the new state. Buildings without AllowSleep are left
    /// untouched.
    /// </summary>
    public void BuildSleepToggle(BLD thatBld)
    {
        if (thatBld.AllowSleep)
        {
            Vector3 thisPoint = thatBld.transform.position;
            thatBld.Sleep = !thatBld.Sleep;

            // Going to sleep freezes the production animation and sets lastSpeed to 0; waking
            // leaves both as they are in this method.
            if (thatBld.Sleep)
                if (thatBld.Prod_REQ_Animation != null)
                {
                    thatBld.Prod_REQ_Animation[thatBld.Prod_AnimName].speed = 0f;
                    thatBld.lastSpeed = 0f;
                }


            if (thatBld.AnimationDecor != null)
            {
                if (thatBld.Sleep)
                    thatBld.AnimationDecor.Stop();
                else
                    thatBld.AnimationDecor.Play();
            }
            if (thatBld.AnimationDecor2 != null)
            {
                if (thatBld.Sleep)
                    thatBld.AnimationDecor2.Stop();
                else
                    thatBld.AnimationDecor2.Play();
            }
            //------SET Lightning-----------
            if (thatBld.AlwaysLight.Length > 0)
            {
                for (int i = 0; i < thatBld.AlwaysLight.Length; i++)
                {
                    thatBld.AlwaysLight[i].SetActive(!thatBld.Sleep);
                }
            }


            //--------AIRPORT----------
            if (thatBld.BuildID == 26)
            {
                // Each airport toggle raises one of two Campain counters, so both counts only
                // grow; this method never lowers either.
                if (thatBld.Sleep)
                    Campain.DisableAeroport++;
                else
                    Campain.EnableAeroport++;
            }

            // ----------ENERGY ATOM-----
            // ----------ENERGY ATOM New-----
            if (thatBld.BuildID == 158)
            {
                // Atom plants with IDs 158 and 10 take their Energy off the terra's atom output
                // and zero it when put to sleep. For example, an output of 100 with Energy 30
                // becomes 70. Waking does not restore either value here.
                if (thatBld.Sleep && thatBld.Energy > 0)
                {
                    thatBld.MyTerra.EnergyProduce_Atom = thatBld.MyTerra.EnergyProduce_Atom - thatBld.Energy;
                    thatBld.Energy = 0;
                    for (int ea = 0; ea < thatBld.WorkEmmision.Length; ea++)
                        thatBld.WorkEmmision[ea].enableEmission = false;
                }
            }
            // ----------ENERGY ATOM OLD-----
            else if (thatBld.BuildID == 10)
            {
                if (thatBld.Sleep && thatBld.Energy > 0)
                {
                    thatBld.MyTerra.EnergyProduce_Atom = thatBld.MyTerra.EnergyProduce_Atom - thatBld.Energy;
                    thatBld.Energy = 0;
                    for (int ea = 0; ea < thatBld.WorkEmmision.Length; ea++)
                        thatBld.WorkEmmision[ea].enableEmission = false;
                }
            }
            // ----------ENERGY CAPSULE--------
            else if (thatBld.BuildID == 80)
            {
                // The capsule plant does the same against EnergyProduce_Capsule.
                if (thatBld.Sleep && thatBld.Energy > 0)
                {
                    thatBld.MyTerra.EnergyProduce_Capsule = thatBld.MyTerra.EnergyProduce_Capsule - thatBld.Energy;
                    thatBld.Energy = 0;
                    for (int ea = 0; ea < thatBld.WorkEmmision.Length; ea++)
                        thatBld.WorkEmmision[ea].enableEmission = false;
                }
            }

            else
            {
                // Buildings other than IDs 158, 10 and 80 simply have their work particles follow
                // the awake state.
                for (int ea = 0; ea < thatBld.WorkEmmision.Length; ea++)
                    thatBld.WorkEmmision[ea].enableEmission = !thatBld.Sleep;
            }
            if (thatBld.Sleep)
            {
                // ChangeCounters is called with -1 on sleep and +1 on resume, so a sleep followed
                // by a resume cancels out.
                thatBld.ChangeCounters(-1);
                if (thatBld.MyWorkSound != null)
                    thatBld.MyWorkSound.Pause();
                thatBld.MyZZZAsAllowSleep.SetActive(true);
            }

            else
            {
                thatBld.ChangeCounters(1);
                if (thatBld.MyWorkSound != null)
                    thatBld.MyWorkSound.UnPause();
                thatBld.MyZZZAsAllowSleep.SetActive(false);
            }

            // A BuildIt other than -1 marks a building with a pending build target, as RuinRebuild
            // sets for construction sites; those get the under-construction label keys.
            if (thatBld.BuildIt != -1)
            {
                if (thatBld.Sleep)
                    BtnBldSleepOrResume.transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang("ResumBuildUNDERC", string.Empty);
                else
                    BtnBldSleepOrResume.transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang("StopBuildUNDERC", string.Empty);
            }
            else
            {
                if (thatBld.Sleep)
                    BtnBldSleepOrResume.transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang("ResumBuild", string.Empty);
                else
                    BtnBldSleepOrResume.transform.GetChild(0).GetComponent<Text>().text = H_Localization.GetTextLang("StopBuild", string.Empty);
            }

            // The open properties window is rebuilt only when IInvokeIt is set; panels are hidden
            // first so that BuildListCallNew starts from a blank window.
            if (BuildProperties.activeSelf)
                if (IInvokeIt)
                {
                    HideAllPropertiesSubwin();
                    BuildListCallNew(BuildHere);
                }
            // Terra statistics and the info display are refreshed on every accepted toggle, after
            // the counters changed.
            thatBld.MyTerra.StatsRefresh();
            RefreshInfo();
        }
    }
    /// <summary>
    /// Hides every building-specific subpanel and clears the four description texts, so the next
    /// properties view shows only the panels it turns on itself.
    /// </summary>
    public void HideAllPropertiesSubwin()
    {
        UProduce.SetActive(false);
        UStorage.SetActive(false);
        Spec_Airport.SetActive(false);
        Spec_Fabric.SetActive(false);
        Spec_3Dprint.SetActive(false);
        Spec_Univer.SetActive(false);
        Spec_Admin.SetActive(false);
        Spec_DownAny.SetActive(false);
        Spec_Bank.SetActive(false);
        Spec_Bridge.SetActive(false);
        Spec_GradeAny.SetActive(false);
        Spec_GradeGardenSmall.SetActive(false);
        Spec_GradeCottegeSmall.SetActive(false);
        Spec_GradeRoman.SetActive(false);
        Spec_GradeEurope.SetActive(false);
        Spec_DronesStation.SetActive(false);
        Spec_Medicine.SetActive(false);
        Spec_Portal.SetActive(false);
        Spec_MAXtrade.SetActive(false);
        Spec_Shuttle.SetActive(false);
        Spec_MODULAR.SetActive(false);
        Spec_MODULAR_MAX.SetActive(false);
        Spec_Storage.SetActive(false);
        Spec_StorageII.SetActive(false);
        Spec_StorageIII.SetActive(false);
        Spec_TradeNew.SetActive(false);
        Spec_TradeNewLock.SetActive(false);
        BuildDescr.text = string.Empty;
        BuildDescrHINT.text = string.Empty;  
        BuildDescrParam.text = string.Empty;
        BuildDescrParamInt.text = string.Empty;
    }
    /// <summary>
    /// Loads airport order counts from a template: Tov_REQ slots 20 to 28 of construction prefab ID
    /// are copied into Airport_prod slots 0 to 8. For example, Tov_REQ[23] becomes Airport_prod[3].
    /// </summary>
    public void Blueprint(int ID)
    {
        BLD BuildPrefabClass = BuildUnderConstructPrefab[ID].GetComponent<BLD>();
        BuildHere.Airport_prod[0] = BuildPrefabClass.Tov_REQ[20];
        BuildHere.Airport_prod[1] = BuildPrefabClass.Tov_REQ[21];
        BuildHere.Airport_prod[2] = BuildPrefabClass.Tov_REQ[22];
        BuildHere.Airport_prod[3] = BuildPrefabClass.Tov_REQ[23];
        BuildHere.Airport_prod[4] = BuildPrefabClass.Tov_REQ[24];
        BuildHere.Airport_prod[5] = BuildPrefabClass.Tov_REQ[25];
        BuildHere.Airport_prod[6] = BuildPrefabClass.Tov_REQ[26];
        BuildHere.Airport_prod[7] = BuildPrefabClass.Tov_REQ[27];
        BuildHere.Airport_prod[8] = BuildPrefabClass.Tov_REQ[28];

    }
    /// <summary>
    /// Costs 2500 ICmoney, logged in Stats_RESERVED1 slot 6. Each investment adds 3 to
    /// Stats_Reserved2[3].
    /// </summary>
    public void UniverInvest()
    {
        if (CurrentTerra.ICmoney >= 2500)
        {
            CurrentTerra.ICmoney -= 2500;
            TerraCheck = 50f;
            H.Notify_add(false, Vector3.zero, singletone.ICmoneyIcon, 5f, false, "-2500");
            CurrentTerra.Stats_RESERVED1[6] += 2500;

            // HourOut is stored in slot 4 only when slot 3 is at or below zero. For example, a
            // first investment sets slot 3 from 0 to 3 and records the hour; a second one brings
            // it to 6 and keeps that hour.
            if (CurrentTerra.Stats_Reserved2[3] <= 0)
                CurrentTerra.Stats_Reserved2[4] = HourOut;

            CurrentTerra.Stats_Reserved2[3]+=3;
        }
        else
        {
            // The refusal uses its own message key, not the plain "nomoney" used for rebuilds.
            H.Message_Show("nomoneyInvest", "ok", null);

        }

    } //END

    //----------------------SPEC: UNIVER---------------------------

    public void OpenGroupSetSelector()
    {
        // The selection marker is hidden first. It is shown again over the current research icon
        // only if that icon is active in the hierarchy; an out-of-range UniverResearch leaves it
        // hidden.
        UnivSelected.SetActive(false);
        for (int i = 0; i < UnivIcons.Length; i++)
        {
            if (i == UniverResearch)
            {
                if (UnivIcons[i].activeInHierarchy)
                {
                    UnivSelected.transform.position = UnivIcons[UniverResearch].transform.position;
                    UnivSelected.SetActive(true);
                }
            }
        }
    }
    public void SetResearch(int ResearchID)
    {
        // Research that is already done, or already selected, is ignored, so clicking the current
        // choice changes nothing.
        if ((!UnivDone[ResearchID]) && (UniverResearch != ResearchID))
        {
            Univer_invest.interactable = true;
            UniverResearch = ResearchID;

            // An empty progress fill is raised to 0.001 so the chosen research counts as started;
            // any fill above zero is kept.
            if (UnivIcons[UniverResearch].transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount <= 0f)
                UnivIcons[UniverResearch].transform.GetChild(0).gameObject.GetComponent<Image>().fillAmount = 0.001f;

            UniverBigIcon.sprite = UnivIcons[ResearchID].GetComponent<Image>().sprite;
            // The description key is "Univ" plus the ID, for example "Univ5" for research 5.
            UniverDescribeCurrent.text = H_Localization.GetTextLang("Univ" + ResearchID.ToString(), string.Empty);
            UnivSelected.transform.position = UnivIcons[ResearchID].transform.position;
            // Choosing research opens the group selector and hides the selection marker and all
            // four category groups.
            CategoryGroupSelect.SetActive(true);
            UnivSelected.SetActive(false);

            CategoryGroups[0].gameObject.SetActive(false);
            CategoryGroups[1].gameObject.SetActive(false);
            CategoryGroups[2].gameObject.SetActive(false);
            CategoryGroups[3].gameObject.SetActive(false);
        }      
    }

    //------------------SPEC: 3DPRINT----------------
    public void Spec3D_pointsInc(int tovId)
    {
        // The click is ignored in a frame where the right mouse button went down, in both the
        // increase and decrease handlers.
        if (!Input.GetMouseButtonDown(1))
        {
            // The point budget is 2, or 4 if research 31 is done, else 3 if research 30 is done,
            // and building 162 gets 12 regardless. Points already in slots 6 to 9 are subtracted.
            // For example, a budget of 2 with slots 6 and 7 at 1 each leaves 0.
            int Remainder = 2 - BuildHere.Tov_PROD[6] - BuildHere.Tov_PROD[7] - BuildHere.Tov_PROD[8] - BuildHere.Tov_PROD[9];
            if (UnivDone[31]) Remainder = 4 - BuildHere.Tov_PROD[6] - BuildHere.Tov_PROD[7] - BuildHere.Tov_PROD[8] - BuildHere.Tov_PROD[9];
            else if (UnivDone[30]) Remainder = 3 - BuildHere.Tov_PROD[6] - BuildHere.Tov_PROD[7] - BuildHere.Tov_PROD[8] - BuildHere.Tov_PROD[9];
            if (BuildHere.BuildID==162)
                Remainder = 12 - BuildHere.Tov_PROD[6] - BuildHere.Tov_PROD[7] - BuildHere.Tov_PROD[8] - BuildHere.Tov_PROD[9];
            if (Remainder > 0)
            {
                BuildHere.Tov_PROD[tovId]++;
                
            }
            else
            {
                // When no points are left, a red notice is shown with a fade timer of 1.2.
                NotEnoughtFadeOut = 1.2f;
                Spec_3DprintNoPoints.gameObject.SetActive(true);
                Spec_3DprintNoPoints.color = Color.red;
            }
        }
    }
    public void Spec3D_pointsDec(int tovId)
    {
        if (!Input.GetMouseButtonDown(1))
        {
            // Points never go below zero.
            if (BuildHere.Tov_PROD[tovId] > 0)
            {
                BuildHere.Tov_PROD[tovId]--;
                
            }
        }
    }

    public void SpecAirportInc(int vehicId)
    {
        if (!Input.GetMouseButtonDown(1))
        {
            // One click adds 1, or 5 with Shift or left Ctrl held; no upper limit is applied here.
            BuildHere.Airport_prod[vehicId]++;
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftControl))
            {
                BuildHere.Airport_prod[vehicId] = BuildHere.Airport_prod[vehicId] + 4;
            }
            

        }
    }
    public void SpecAirportDec(int vehicId)
    {
        if (!Input.GetMouseButtonDown(1))
        {
            // One click removes 1, or 5 with a modifier, and the count is clamped at zero. For
            // example, 3 minus 5 gives 0.
            BuildHere.Airport_prod[vehicId]--;
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftControl))
            {
                BuildHere.Airport_prod[vehicId] = BuildHere.Airport_prod[vehicId] - 4;
            }
            if (BuildHere.Airport_prod[vehicId] < 0)
                BuildHere.Airport_prod[vehicId] = 0;
        }
    }

    //-------------------------------------------- SETS CAMERA

    public void SetGameCamera()
    {
        // Picks the isometric or main camera from the IsometricON flag and sets fog and shadows to
        // match.
        if (IsometricON.activeSelf)
        {
            H_camera.ChangeCamera("H_Camera_MainISO");

			// A pan limit whose minimum X is above -600 gets visible fog; any lower limit gets
			// nearly none. The isometric view uses lighter fog and much longer shadow distance
			// than the main view.
			if (H_camera.CurCamera.Pan_Limit_X_min_max.x > -600f)
				RenderSettings.fogDensity = 0.0005f;
			else
				RenderSettings.fogDensity = 0.00001f;

			QualitySettings.shadowDistance = 3100;
			QualitySettings.shadowCascade2Split = 0.4f;
        }
        else
        {
            H_camera.ChangeCamera("H_Camera_Main");

            if (H_camera.CurCamera.Pan_Limit_X_min_max.x > -600f)
				RenderSettings.fogDensity = 0.0019f;
			else
				RenderSettings.fogDensity = 0.00001f;

			QualitySettings.shadowDistance = 448.7F;
			QualitySettings.shadowCascade2Split = 0.147f;
        }
    }
    public void ToggleIsometric()
    {
        // The flag flips even in tourist mode, but the camera is swapped only outside it.
        // SetGameCamera reads the new flag later, when tourist mode ends.
        IsometricON.SetActive(!IsometricON.activeSelf);
        if (TuristON.activeSelf == false)
        {
            // Pan X and Z are read before the switch and written onto the new current camera, so
            // the view stays over the same spot.
            float x = H_camera.CurCamera.PaningX;
            float z = H_camera.CurCamera.PaningZ;
            SetGameCamera();
            H_camera.CurCamera.PaningX = x;
            H_camera.CurCamera.PaningZ = z;
            H_UI_resizer.NeedReset = true;

        }

    }
    public void ToggleIngamePause()
    {
        // Pause is ignored while the cinematic UI or the loading screen is shown. H.Pause is kept
        // equal to the PauseON indicator.
        if (!CinamaticUI.activeSelf)
        {
            if (!H.singletone.BS_loading.activeSelf)
            {
                PauseON.SetActive(!PauseON.activeSelf);
                H.Pause = PauseON.activeSelf;
            }
        }

    }
    public void ToggleFanar()
    {
        if (CameraLight.gameObject.activeSelf)
            CameraLight.gameObject.SetActive(false);
        else
            CameraLight.gameObject.SetActive(true);

        // The indicator follows the light's new state, not the old one.
        LightingON.SetActive(CameraLight.gameObject.activeSelf);

    }
    public void ToggleTurist()
    {
        // The pan is saved before switching. Entering tourist mode copies it onto the tourist
        // camera; leaving it does not copy it back.
        float x = H_camera.CurCamera.PaningX;
        float z = H_camera.CurCamera.PaningZ;
        TuristON.SetActive(!TuristON.activeSelf);
        if (TuristON.activeSelf == false)
            {
                SetGameCamera();
                VisibleNewBldBtn(true);
            }
        else
        {
            H_camera.ChangeCamera("H_Camera_Turist");
            H_camera.CurCamera.PaningX = x;
            H_camera.CurCamera.PaningZ = z;

            if (singletone.CurrentTerra != null)
                if (singletone.CurrentTerra.ID == 11)
                {
                    // On terra 11, StartInIceCitadelDown is set when the squared XZ distance from
                    // the pan point to Grid[11] is under 29000, which is about 170 units.
                    float DistBT = (new Vector2(H_camera.CurCamera.PaningX, H_camera.CurCamera.PaningZ) - new Vector2(singletone.Grid[11].transform.position.x, singletone.Grid[11].transform.position.z)).sqrMagnitude;
                    if (DistBT < 29000)
                        StartInIceCitadelDown = true;
                    else
                        StartInIceCitadelDown = false;
                }
            // Entering tourist mode cancels any pending build and hides the new-building button;
            // leaving it shows the button again.
            CancelBuild();
            VisibleNewBldBtn(false);
        }



    }
    public void ToggleSpeedUp()
    {
        // Like pause, speed changes are ignored during the cinematic UI or loading screen.
        if (!CinamaticUI.activeSelf)
        {
            if (!H.singletone.BS_loading.activeSelf)
            {
                // Speed cycles 1x, 3x, 6x, then back to 1x. The thresholds 1.1 and 3.1 leave room
                // for float error, so 2 goes to 3x and anything above 3.1 returns to normal.
                if (H.UserSlowMo <= 1.1f)
                {
                    H.SetSlowMo(3f); SpeedUpStatus.text = H_Localization.GetTextLang("3x", "3x");
                    SpeedUp = true;
					SpeedON.SetActive (true);
                }
                else if (H.UserSlowMo <= 3.1f)
                {
                    H.SetSlowMo(6f); SpeedUpStatus.text = H_Localization.GetTextLang("6x", "6x");
                    SpeedUp = true;
					SpeedON.SetActive (true);
                }
                else
                {
                    SpeedUp = false;
                    H.SetSlowMo(1f); SpeedUpStatus.text = H_Localization.GetTextLang("Normal", "Normal");
					SpeedON.SetActive (false);
                }
            }
        }

    }

}
