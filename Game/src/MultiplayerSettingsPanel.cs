/*
 * Multiplayer matchmaking settings. The panel fills the difficulty and difficulty-range popups
 * from enum names, and keeps them and a rune limit input in sync with DifficultyManager and the
 * static runeLimit. FindGame flips the findingGame flag on each click and sends either a search
 * request with the selected hero's data or a cancel. CreateItem adds a copy of a list item
 * template under a grid for the room and user lists.
 */
using System;
using UnityEngine;

public class MultiplayerSettingsPanel : PanelControl
{
    /// <summary>
    /// Static, so the last valid value typed is shared by every instance of the panel.
    /// </summary>
    public static int runeLimit = 100;

    [SerializeField]
    private UILabel             alertText;

    [SerializeField]
    private UIScrollView        roomsList;
    [SerializeField]
    private UIGrid              roomsGrid;
    [SerializeField]
    private RoomListItem        roomItemTemplate;

    [SerializeField]
    private UIScrollView        usersList;
    [SerializeField]
    private UIGrid              usersGrid;
    [SerializeField]
    private UserListItem        userItemTemplate;

    [SerializeField]
    private UIPopupList         difficultySelector;     //DifficultyEnum
    [SerializeField]
    private UIPopupList         difficultyModeSelector; //DifficultyRangeEnum
    [SerializeField]
    private UIPopupList         waveModeSelector;
    [SerializeField]
    private UIInput             runeCount;

    [SerializeField]
    private UIButton            findGameButton;
    [SerializeField]
    private UILabel             buttonTitle;

    [SerializeField]
    private UIButton            backButton;

    private bool                findingGame;

    private void InitFields()
    {
        // Enum names become readable labels by inserting a space before each capital and trimming
        // the result, so AbCd turns into Ab Cd.
        for (int i = 0; i < 6; i++)
        {
            string item = ((DifficultyEnum)i).ToString();

            for (int j = 0; j < item.Length; j++)
            {
                if (char.IsUpper(item[j]))
                {
                    item = item.Insert(j, " ");
                    // Steps past the capital that just shifted right, so the same letter is not
                    // spaced again.
                    j++;
                }
            }

            difficultySelector.AddItem(item.Trim(), (DifficultyEnum)i);
        }
        // Range values 1 to 3 fill indexes 0 to 2, which is why the current range is offset by one
        // below.
        for (int i = 1; i < 4; i++)
        {
            string item = ((DifficultyRangeEnum)i).ToString();

            for (int j = 0; j < item.Length; j++)
            {
                if (char.IsUpper(item[j]))
                {
                    item = item.Insert(j, " ");
                    j++;
                }
            }

            difficultyModeSelector.AddItem(item.Trim(), (DifficultyRangeEnum)i);
        }

        alertText.text = string.Empty;

        // Items were added in enum order, so the enum value doubles as the item index.
        difficultySelector.value = difficultySelector.items[(int)DifficultyManager.CurrentMode];
        difficultySelector.onChange.Add(new EventDelegate(() =>
        {
            DifficultyManager.CurrentMode = (DifficultyEnum)((int)difficultySelector.data);
        }));

        difficultyModeSelector.value = difficultyModeSelector.items[(int)DifficultyManager.CurrentRange - 1];
        difficultyModeSelector.onChange.Add(new EventDelegate(() =>
        {
            DifficultyManager.CurrentRange = (DifficultyRangeEnum)(int)difficultyModeSelector.data;
        }));

        runeCount.value = runeLimit.ToString();
        runeCount.onChange.Add(new EventDelegate(() =>
        {
            int value;
            // Non-numeric input is ignored and the previous limit is kept.
            if (int.TryParse(runeCount.value, out value))
            {
                runeLimit = value;
            }
        }));

        findGameButton.onClick.Add(new EventDelegate(FindGame));
        backButton.onClick.Add(new EventDelegate(ShowPreviousPanel));
    }

    private T CreateItem<T>(T template, UIGrid grid) where T : MonoBehaviour
    {
        var positions = grid.GetChildList();

        // Places the new item one cell height below the last child, or at the grid origin when the
        // grid is empty.
        var position = positions.Count > 0 ? (positions[positions.Count - 1].position - Vector3.up * grid.cellHeight) : grid.transform.position;

        var instance = ((GameObject)Instantiate(template.gameObject, position, Quaternion.identity)).GetComponent<T>();
        // The template may sit inactive in the scene, so the copy is activated explicitly.
        instance.gameObject.SetActive(true);

        grid.AddChild(instance.transform);

        // Scale is reset to one after the item is parented into the grid.
        instance.transform.localScale = Vector3.one;

        return instance;
    }

    private void CreateGame()
    {
    }

    private void FindGame()
    {
        // A second click cancels: the button returns to green with its find title.
        if (findingGame == true)
        {
            findingGame = false;
            findGameButton.defaultColor = Color.green;
            buttonTitle.text = "Find\nGame";

            SingletonMonoBehaviour<RequestManager>.Instance.CancelFindMultiplayerGame();
        }
        else
        {
            findingGame = true;
            findGameButton.defaultColor = Color.red;
            buttonTitle.text = "Cancel\nFinding";

            SingletonMonoBehaviour<RequestManager>.Instance.FindMultiplayerGame(
                    PlayersManager.UserName,
                    SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroLevel(SelectHeroManager.SelectedHeroType),
                    SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroExperience(SelectHeroManager.SelectedHeroType),
                    SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroExperienceToNextHeroLevel(SelectHeroManager.SelectedHeroType),
                    SelectHeroManager.SelectedHeroType,
                    SingletonMonoBehaviour<PlayersManager>.Instance.MultiplayerModeGamesWinned);
        }
    }

    private void ShowPreviousPanel()
    {
        AudioManager.PlayGUIsound(GuiSounds.ClickBackward);

    }
}
