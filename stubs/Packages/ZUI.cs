// Stand-in for the ZUI menu system (ZUIManager, Menu, Popup, ZUIPopupStack): opening a menu or a
// popup makes its GameObject active and closing it makes it inactive, with no animation. Open
// popups are kept in a stack; Back closes the top one, else opens the current menu's PreviousMenu
// (set by the scene or the scripts).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>What menus and popups share: Open shows the object, Close hides it.</summary>
public class UIElement : MonoBehaviour
{
	public virtual void Open() { gameObject.SetActive(true); }
	public virtual void Close() { gameObject.SetActive(false); }
}

/// <summary>
/// A full screen. eventOpen and eventClose are raised after it is shown or hidden. PreviousMenu is
/// where Back goes from it (none: Back stays).
/// </summary>
public class Menu : UIElement
{
	public Menu PreviousMenu;
	public UnityEvent eventOpen = new UnityEvent();
	public UnityEvent eventClose = new UnityEvent();

	public override void Open()
	{
		base.Open();
		eventOpen.Invoke();
	}

	public override void Close()
	{
		base.Close();
		eventClose.Invoke();
	}
}

/// <summary>A window over the menus. Closing it, by any path, takes it off the popup stack.</summary>
public class Popup : UIElement
{
	public override void Close()
	{
		base.Close();
		ZUIManager.Instance.Forget(this);
	}
}

/// <summary>The open popups, per layer; everything opens on layer 0, the last opened at the end.</summary>
public class ZUIPopupStack : MonoBehaviour
{
	static ZUIPopupStack instance;

	/// <summary>The one beside the ZUIManager.</summary>
	public static ZUIPopupStack Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject holder = ZUIManager.Instance.gameObject;
				instance = holder.GetComponent<ZUIPopupStack>() ?? holder.AddComponent<ZUIPopupStack>();
			}
			return instance;
		}
	}

	public List<List<Popup>> mAllStack = new List<List<Popup>> { new List<Popup>() };
}

/// <summary>
/// Opens and closes menus and popups. The scene's one is used, else one is made on first use.
/// AllMenus and AllPopups are what the scene sets; when it sets none they are every Menu and
/// Popup the loaded scenes hold, and a name is looked up among them.
/// </summary>
public class ZUIManager : MonoBehaviour
{
	static ZUIManager instance;

	public static ZUIManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<ZUIManager>();
				if (instance == null) instance = new GameObject("ZUIManager").AddComponent<ZUIManager>();
			}
			return instance;
		}
	}

	/// <summary>When true, the back key goes back (the scripts turn it off while a step must not be left).</summary>
	public bool EscIsBack = true;

	[SerializeField] Menu[] allMenus = new Menu[0];
	[SerializeField] Popup[] allPopups = new Popup[0];

	public Menu[] AllMenus { get => allMenus.Length > 0 ? allMenus : InScene<Menu>(); set => allMenus = value; }
	public Popup[] AllPopups { get => allPopups.Length > 0 ? allPopups : InScene<Popup>(); set => allPopups = value; }

	public Menu CurActiveMenu;
	public Popup CurActivePopup;

	void Awake()
	{
		if (instance == null) instance = this;
	}

	static T[] InScene<T>() where T : Component
	{
		return PlayerLoop.AllGameObjects().SelectMany(g => g.GetComponents<T>()).ToArray();
	}

	List<Popup> Stack => ZUIPopupStack.Instance.mAllStack[0];

	/// <summary>The element of that name; null, with an error logged, if there is none.</summary>
	static T Named<T>(T[] all, string name) where T : UIElement
	{
		T found = all.FirstOrDefault(e => e != null && e.gameObject.name == name);
		if (found == null) Debug.LogError("ZUI: no " + typeof(T).Name.ToLower() + " named " + name);
		return found;
	}

	public void OpenMenu(string name)
	{
		Menu menu = Named(AllMenus, name);
		if (menu != null) OpenMenu(menu);
	}

	/// <summary>Closes the current menu (the last one opened through here) and opens this one.</summary>
	public void OpenMenu(Menu menu)
	{
		if (menu == CurActiveMenu) return;
		Menu old = CurActiveMenu;
		CurActiveMenu = menu;
		if (old != null) old.Close();
		menu.Open();
	}

	public void OpenPopup(string name)
	{
		Popup popup = Named(AllPopups, name);
		if (popup != null) OpenPopup(popup);
	}

	/// <summary>Puts the popup on top of the stack, makes it CurActivePopup and opens it.</summary>
	public void OpenPopup(Popup popup)
	{
		Stack.Remove(popup);
		Stack.Add(popup);
		CurActivePopup = popup;
		popup.Open();
	}

	public void ClosePopup(string name)
	{
		Popup popup = Named(AllPopups, name);
		if (popup != null) ClosePopup(popup);
	}

	/// <summary>Closes the popup if it is open or shown; one already closed is left alone.</summary>
	public void ClosePopup(Popup popup)
	{
		if (Stack.Contains(popup) || popup.gameObject.activeSelf) popup.Close();
	}

	internal void Forget(Popup popup)
	{
		Stack.Remove(popup);
		Stack.RemoveAll(p => p == null);
		CurActivePopup = Stack.Count > 0 ? Stack[Stack.Count - 1] : null;
	}

	/// <summary>Closes the top popup; with none open, returns to the current menu's PreviousMenu, if it has one.</summary>
	public void Back()
	{
		Stack.RemoveAll(p => p == null);
		if (Stack.Count > 0)
			ClosePopup(Stack[Stack.Count - 1]);
		else if (CurActiveMenu != null && CurActiveMenu.PreviousMenu != null)
			OpenMenu(CurActiveMenu.PreviousMenu);
	}
}
