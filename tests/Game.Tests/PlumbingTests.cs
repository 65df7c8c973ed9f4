/*
 * Tests check the UI and input plumbing: window loading, caching, stacking and closing through
 * UIWindowManager; the frame-queued UIManager; long-press timing; tip and effect lifetimes; and
 * listener dispatch for bag updates and touch notices. Frame-based checks advance the game with
 * TestGame.Frames and read the results afterwards. They compare destroyed objects with Unity's ==
 * operator, which treats a destroyed object as null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class PlumbingTests
{
    /// <summary>
    /// Counts bag updates only, so a test can check how often a listener is notified.
    /// </summary>
    class BagListener : BackPackUpdateNotify.Listener
    {
        public int mUpdates;
        public void OnBackPackUpdate() { mUpdates++; }
        public void OnPropsUsed(int eid) { }
        public void OnPropsGainNotify(List<Item> itemList, int gold, int diamond) { }
    }

    /// <summary>
    /// Searches only the direct children of the root, matching the exact name, and returns null
    /// when there is no match. It throws if the root itself is not found.
    /// </summary>
    static Transform Child(string root, string name)
    {
        Transform parent = GameObject.Find(root).transform;
        for (int i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i).name == name)
            {
                return parent.GetChild(i);
            }
        }
        return null;
    }

    [Fact]
    public void InvokeUIWindowLoadsEachWindowUnderItsLayerRoot()
    {
        TestGame.Lobby();
        UIWindowManager wm = UIWindowManager.Instance;

        UIWindow kefu = wm.InvokeUIWindow(WindowID.WindowID_KeFu);
        UIWindow box = wm.InvokeUIWindow(WindowID.WindowID_MessageBox);

        Assert.IsType<UIKeFu>(kefu);
        // Normal windows must go under the normal root and message boxes under the popup root.
        Assert.Same(GameObject.Find(Global.UINormalRoot).transform, kefu.transform.parent);
        Assert.IsType<UIMessageBox>(box);
        Assert.Same(GameObject.Find(Global.UIPopupRoot).transform, box.transform.parent);
        Assert.True(kefu.isShown && box.isShown && wm.CheckUIIsOpen(WindowID.WindowID_KeFu));
        wm.HideUIWindow(WindowID.WindowID_MessageBox);
        wm.HideUIWindow(WindowID.WindowID_KeFu);
        Assert.False(wm.CheckUIIsOpen(WindowID.WindowID_KeFu) || wm.CheckUIIsOpen(WindowID.WindowID_MessageBox));
    }

    [Fact]
    public void AWindowLoadedWithoutShowingIsTheOneTheNextCallGets()
    {
        TestGame.Restart();
        UIWindowManager wm = UIWindowManager.Instance;

        UIWindow hero = wm.InvokeUIWindow(WindowID.WindowID_HeroDisplay, false);

        // A second call for a hidden window must return the cached instance rather than load a new
        // one, and must not show it.
        Assert.Same(hero, wm.InvokeUIWindow(WindowID.WindowID_HeroDisplay, false));
        Assert.Same(hero, wm.GetUIWindow(WindowID.WindowID_HeroDisplay));
        Assert.False(hero.isShown || wm.CheckUIIsOpen(WindowID.WindowID_HeroDisplay));
    }

    [Fact]
    public void ASecondNormalWindowHidesTheFirstAndCallsItsCallback()
    {
        TestGame.Lobby();
        UIWindowManager wm = UIWindowManager.Instance;
        UIWindowManager.CallbackData got = null;

        UIWindow kefu = wm.InvokeUIWindow(WindowID.WindowID_KeFu, true, d => got = d, "kefu");
        // Opening another normal window hides the first one. The callback must receive the hidden
        // window's id and the data passed when it was opened.
        wm.InvokeUIWindow(WindowID.WindowID_Xianshi);

        Assert.False(kefu.isShown || kefu.gameObject.activeSelf || wm.CheckUIIsOpen(WindowID.WindowID_KeFu));
        Assert.True(wm.CheckUIIsOpen(WindowID.WindowID_Xianshi));
        Assert.Equal(WindowID.WindowID_KeFu, got.mWinId);
        Assert.Equal("kefu", got.mData);
        wm.HideUIWindow(WindowID.WindowID_Xianshi);
    }

    [Fact]
    public void ClickOnKeFuHidesItThroughHideUIWindowWithCloseEventAndCallback()
    {
        TestGame.Lobby();
        UIWindowManager wm = UIWindowManager.Instance;
        UIWindowManager.CallbackData got = null;
        List<string> closed = new List<string>();
        System.Action<WindowType, WindowID> onClose = (t, id) => closed.Add(t + " " + id);
        wm.OnWindowClose += onClose;

        UIKeFu kefu = (UIKeFu)wm.InvokeUIWindow(WindowID.WindowID_KeFu, true, d => got = d, 7);
        // Sends a click to the window's touch target, which must close the window through
        // HideUIWindow. That close must raise exactly one close event of type Normal and call the
        // callback.
        ExecuteEvents.Execute(kefu.mTouch.gameObject, new PointerEventData(null), ExecuteEvents.pointerClickHandler);
        // Unsubscribes before the asserts so that the handler does not stay on the singleton
        // manager if an assert fails.
        wm.OnWindowClose -= onClose;

        Assert.Equal(new[] { "Normal WindowID_KeFu" }, closed);
        Assert.Equal(7, got.mData);
        Assert.False(kefu.isShown || wm.CheckUIIsOpen(WindowID.WindowID_KeFu));
    }

    [Fact]
    public void LongPressRepeatsAfterItsJudgeTimeUntilReleased()
    {
        TestGame.Lobby();
        GameObject go = new GameObject("press");
        int downs = 0, longs = 0;
        EventTriggerListener.Get(go).onDown = g => downs++;
        EventTriggerListener.Get(go).onLongPressed = g => longs++;
        // Sets the judge time to 0.5 and the repeat time to 0.2.
        EventTriggerListener.Get(go).SetLongPressData(0.5f, 0.2f);

        ExecuteEvents.Execute(go, new PointerEventData(null), ExecuteEvents.pointerDownHandler);
        TestGame.Frames(12);
        Assert.Equal(0, longs);
        // No long press fires in the first 12 frames, two have fired by release, and the 15 frames
        // after release add none.
        TestGame.Frames(13);
        ExecuteEvents.Execute(go, new PointerEventData(null), ExecuteEvents.pointerUpHandler);
        TestGame.Frames(15);
        Object.Destroy(go);

        Assert.Equal(1, downs);
        Assert.Equal(2, longs);
    }

    [Fact]
    public void UIManagerRunsQueuedHideThenShowInOrder()
    {
        TestGame.Lobby();
        UIManager um = UIManager.Instance;

        um.ShowUI(WindowID.WindowID_KeFu);
        // ShowUI is queued and needs frames to run.
        TestGame.Frames(2);
        Transform kefu = Child(Global.UINormalRoot, "UIKeFu(Clone)");
        Assert.NotNull(kefu);

        um.ShowUI(WindowID.WindowID_Xianshi);
        TestGame.Frames(1);
        // This uses Unity's ==, since a destroyed transform is not a null reference. One frame
        // after the second ShowUI, the old window is gone but the new one has not loaded yet.
        Assert.True(kefu == null);
        Assert.Null(Child(Global.UINormalRoot, "UIXianshiActivity(Clone)"));
        TestGame.Frames(2);
        Assert.NotNull(Child(Global.UINormalRoot, "UIXianshiActivity(Clone)"));

        um.HideUI(WindowID.WindowID_Xianshi);
        TestGame.Frames(2);
        Assert.Null(Child(Global.UINormalRoot, "UIXianshiActivity(Clone)"));
    }

    [Fact]
    public void SystemTipShowsATipThatGoesAfterItsTime()
    {
        TestGame.Lobby();
        Transform tips = SystemTip.Instance.transform;

        SystemTip.Instance.Display("plumbing tip");
        // The new tip is added as the last child of the tip container.
        SystemTipItem item = tips.GetChild(tips.childCount - 1).GetComponent<SystemTipItem>();
        Assert.Equal("plumbing tip", item.mText.text);
        // The tip must still exist after 30 frames and be destroyed by 65.
        TestGame.Frames(30);
        Assert.True(item != null);
        TestGame.Frames(35);
        Assert.True(item == null);
    }

    [Fact]
    public void GameBrainAddPropsNotifiesRegisteredBagListenersOnly()
    {
        TestGame.Lobby();
        BagListener kept = new BagListener(), removed = new BagListener();
        BackPackUpdateNotify.Instance.AddListener(kept);
        BackPackUpdateNotify.Instance.AddListener(removed);
        // The removed listener must get no update, and the kept one exactly one for a single
        // AddProps call.
        BackPackUpdateNotify.Instance.RemoveListener(removed);

        GameBrain.Instance.AddProps(new List<Item> { new Item(10013, 1) });
        BackPackUpdateNotify.Instance.RemoveListener(kept);

        Assert.Equal(1, kept.mUpdates);
        Assert.Equal(0, removed.mUpdates);
    }

    [Fact]
    public void BaPingTouchPostsItsPointToEveryListenerOfItsKeyOnly()
    {
        TestGame.Lobby();
        GameObject cam = new GameObject("cam");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        GameObject pad = new GameObject("pad");
        pad.AddComponent<BaPingTouch>();
        List<string> got = new List<string>();
        NotificationDelegCenter center = NotificationDelegCenter.getInstance();
        // The expected results show that the pointer's x and y are posted as posZ and posY.
        center.addEventListener(Global.BaPingTouch, n => { BaPingTouchData d = (BaPingTouchData)n; got.Add(d.posZ + "," + d.posY + "," + d.isDown); });
        center.addEventListener(Global.BaPingTouch, n => got.Add("second"));
        center.addEventListener(Global.DoubleClick, n => got.Add("other key"));

        ExecuteEvents.Execute(pad, new PointerEventData(null) { position = new Vector2(3, 4) }, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(pad, new PointerEventData(null) { position = new Vector2(5, 6) }, ExecuteEvents.pointerUpHandler);
        center.removeEventListener(Global.BaPingTouch);
        center.removeEventListener(Global.DoubleClick);
        // removeEventListener drops every listener under its key, so this third pointer event must
        // add nothing. The expected list shows the two BaPingTouch listeners firing in the order
        // they were added, and the DoubleClick listener never firing.
        ExecuteEvents.Execute(pad, new PointerEventData(null), ExecuteEvents.pointerDownHandler);
        Object.Destroy(pad);
        Object.Destroy(cam);

        Assert.Equal(new[] { "3,4,True", "second", "5,6,False", "second" }, got);
    }

    [Fact]
    public void StrengthenEquipRaisesTheLevelByItsMaterialsExp()
    {
        // NewPlayer gives a helm at level 1 with 0 exp, the starting point the trace below
        // assumes.
        TestGame.NewPlayer();
        PlayerSelf p = PlayerSelf.Instance;
        PartnerInfo hero = p.GetPartnerInfo(p.GetPartnersIdBySort()[0]);
        Equipment helm = hero.GetEquipByType(EPartType.Toukui);
        GameBrain.Instance.AddProps(new List<Item> { new Item(20005, 1) });
        int stones = p.mBackPack.GetTotalNumById(20005);

        // 300 exp: 100 to level 2, 110 to level 3, 90 of the 120 toward level 4.
        GameBrain.Instance.StrengthenEquip(helm, hero, new List<Item> { new Item(20005, 1) });

        Equipment now = hero.GetEquipByType(EPartType.Toukui);
        Assert.Equal(new[] { 3, 90, 120 }, new[] { now.Level, now.ExpCur, now.ExpNeed });
        Assert.Equal(stones - 1, p.mBackPack.GetTotalNumById(20005));
    }

    [Fact]
    public void ObjKillerDestroysItsObjectOnceItsAliveTimeIsUp()
    {
        TestGame.Lobby();
        GameObject effect = new GameObject("effect");
        effect.AddComponent<ObjKiller>().mAliveTime = 1f;

        // With an alive time of 1, the object must survive 27 frames and be destroyed by 33.
        TestGame.Frames(27);
        Assert.True(effect != null);
        TestGame.Frames(6);
        Assert.True(effect == null);
    }
}
