/*
 * Displays one minimap icon with its localized label. SetCom by MapIconType looks up the content
 * through MiniMapManager and passes it to the content overload. That overload sizes and positions
 * the icon, loads its sprite and sets the name from the MapIconContent.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapIconItem : BaseComponet {

    private Image _imgIcon;
    private Text _txtName;


    public MapIconItem(UIComType type, Transform father) : base(type, father)	{
    }

    public override void Init()
    {
        base.Init();
        _imgIcon = ComTran.Find("Icon").GetComponent<Image>();
        _txtName = ComTran.Find("Des").GetComponent<Text>();
    }

    public void SetCom(MapIconType mapIconType)
    {
        MapIconContent mapIconContent = BaseSinglton<MiniMapManager>.Instance.FindMapIconContent(mapIconType);
        SetCom(mapIconContent);
    }

    public void SetCom(MapIconContent content)
    {
        // A null content returns early, so the previous size, position, sprite and text all stay
        // as they were.
        if (content == null)
        {
            return;
        }
        _imgIcon.rectTransform.sizeDelta = new Vector2(content.Width, content.Height);
        _imgIcon.rectTransform.localPosition = content.LocalPosition;
        _imgIcon.sprite = UtilsTools.LoadSprite(content.IconPath);


        _txtName.text = LanguageManager.Instance.GetValue(content.NameId);
    }
}
