/*
 * In-game menu with sound toggles and actions to give up, save and exit, restart or skip the
 * current battle. Each sound button flips its flag, saves user data and refreshes its label.
 * Restart and skip are shown only during a battle, and skip is hidden on a boss layer. Both
 * restart and skip need an ad to play first. Give up always asks for confirmation, while save and
 * exit asks only during a battle.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SelroVan;

namespace IL {
    public class Dialog_Menu : Dialog {
        public static Dialog_Menu Create() { return CreateDialog<Dialog_Menu>("Menu"); }

        protected override void OnInit() {
            var giveUp = GetChildComponent<Button>("Panel/Options/GiveUp");
            var exit = GetChildComponent<Button>("Panel/Options/SaveAndExit");
            var restartLevel = GetChildComponent<Button>("Panel/Options/RestartLevel");
            var skipLevel = GetChildComponent<Button>("Panel/Options/SkipLevel");
            var musicButton = GetChildComponent<Button>("Panel/Options/Sound/Music");
            var soundEffectButton = GetChildComponent<Button>("Panel/Options/Sound/Effect");
            // Shared by both toggle handlers so that each label shows the current flag. It is also
            // called once up front to set the initial text.
            Action updateSoundView = () => {
                musicButton.GetComponentInChildren<Text>().text = "音乐: " + (Sound.Ins.CanPlayMusic ? "开" : "关");
                soundEffectButton.GetComponentInChildren<Text>().text = "音效: " + (Sound.Ins.CanPlaySound ? "开" : "关");
            };
            updateSoundView();
            musicButton.onClick.AddListener(() => {
                Sound.Ins.PlaySound(SoundType.Button1);
                Sound.Ins.CanPlayMusic = !Sound.Ins.CanPlayMusic;
                // Saves after every toggle so the change is written at once.
                GameManager.Ins.SaveUserData();
                updateSoundView();
            });
            soundEffectButton.onClick.AddListener(() => {
                Sound.Ins.PlaySound(SoundType.Button1);
                Sound.Ins.CanPlaySound = !Sound.Ins.CanPlaySound;
                GameManager.Ins.SaveUserData();
                updateSoundView();
            });
            // Outside a battle both battle-only actions are hidden. On a boss layer only skip is
            // hidden, so the battle can still be restarted but not skipped.
            if (GameManager.Ins.Battle == null) {
                restartLevel.gameObject.SetActive(false);
                skipLevel.gameObject.SetActive(false);
            }
            else if (GameManager.Ins.GameData.IsBossLayer()) {
                skipLevel.gameObject.SetActive(false);
            }

            var close = GetChildComponent<Button>("Panel/Close");


            giveUp.onClick.AddListener(async () => {
                Sound.Ins.PlaySound(SoundType.Button1);
                var dialog = Dialog_Confirm2.Create().SetTitle("是否放弃？").SetContent("放弃这局游戏，意味着这局游戏失败了").SetConfirmText("放弃").SetCancelText("再想想");
                if (await dialog.WaitForDone()) {
                    Close();
                    GameManager.Ins.GameLose();
                }
            });
            exit.onClick.AddListener(async () => {
                Sound.Ins.PlaySound(SoundType.Button1);
                if (GameManager.Ins.Battle != null) {
                    var dialog = Dialog_Confirm2.Create().SetTitle("班主任谈话").SetContent("这位同学，你为什么要在学习这件事情上半途而废？为什么不能等学习完了，再出去玩？").SetConfirmText("我就要走").SetCancelText("好吧我继续学习");
                    // Cancelling returns without closing, which leaves the menu open. Outside a
                    // battle there is no question and the exit goes ahead directly.
                    if (!await dialog.WaitForDone()) {
                        return;
                    }
                }

                Close();
                GameManager.Ins.SaveAndExit();
            });
            restartLevel.onClick.AddListener(async () => {
                Sound.Ins.PlaySound(SoundType.Button1);
                if (Ad.Ins.CanShowAd()) {
                    // The menu closes before the ad, and the battle restarts only after the ad
                    // task completes. If no ad can be shown, a message appears and the menu stays
                    // open.
                    Close();
                    await Ad.Ins.ShowAd();
                    GameManager.Ins.RestartBattle(false);
                }
                else {
                    Dialog_Confirm.Create().SetTitle("无法看广告").SetContent("出于某种原因，无法播放广告");
                }
            });
            skipLevel.onClick.AddListener(async () => {
                Sound.Ins.PlaySound(SoundType.Button1);
                if (Ad.Ins.CanShowAd()) {
                    Close();
                    await Ad.Ins.ShowAd();
                    GameManager.Ins.SkipBattle();
                }
                else {
                    Dialog_Confirm.Create().SetTitle("无法看广告").SetContent("出于某种原因，无法播放广告");
                }
            });
            close.onClick.AddListener(() => { Close(); });
        }
    }
}
