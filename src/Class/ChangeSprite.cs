/*
 * Changes the UISprite on this object, which is cached in Awake, so calls must come after Awake.
 */
using UnityEngine;

public class ChangeSprite : MonoBehaviour {

    UISprite sprite;

    void Awake()
    {
        sprite = this.gameObject.GetComponent<UISprite>();
    }

    public void ChangingTenantSprite(string newName, UIAtlas newAtlas)
    {
        sprite.atlas = newAtlas;
        // Every lowercase 's' becomes 'r' before the lookup. For example, "abs1" looks up "abr1".
        newName = newName.Replace('s', 'r');
        sprite.spriteName = newName;
    }

    public void ChangeEventSprites(string newName, UIAtlas newAtlas)
    {
        sprite.atlas = newAtlas;
        sprite.spriteName = newName;
    }

    public void Change(string newName)
    {
        sprite.spriteName = newName;
    }

    public void ChangeColor(Color newCol)
    {
        sprite.color = newCol;
    }
}
