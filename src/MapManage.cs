/*
 * Sets the arena background from a texture array and publishes the map's world size in a static
 * field. init must run before either position helper, because both scale by MAP_SIZE.
 */
using UnityEngine;

public class MapManage : MonoBehaviour
{
    [SerializeField, Tooltip("地图渲染器")] SpriteRenderer spriteRenderer;
    [SerializeField, Tooltip("地图贴图")] Texture[] mapTextureArray;
    [SerializeField, Tooltip("地图碰撞器")] BoxCollider boxCollider;

    /// <summary>
    /// Static, so getRandomPositionInMap can be called without an instance; until init runs it
    /// stays zero and every position is the origin.
    /// </summary>
    [HideInInspector]
    public static Vector2 MAP_SIZE;


    public void init(int mapId)
    {
        // Map ids are 1-based; the texture array is 0-based.
        mapId--;
        Texture texture = mapTextureArray[mapId];
        // The cast requires each entry to be a Texture2D; the sprite covers the whole texture,
        // pivoted at its center.
        Sprite sprite = Sprite.Create((Texture2D)texture, new Rect(0, 0, texture.width, texture.height),
            new Vector2(0.5f, 0.5f));
        spriteRenderer.sprite = sprite;
        // World size is collider size times local scale: a 20 by 10 collider at scale 5 gives 100
        // by 50.
        MAP_SIZE = new Vector2(boxCollider.size.x * transform.localScale.x,boxCollider.size.y * transform.localScale.y);
    }
    /// <summary>
    /// 随机获取地图内的一个位置
    /// </summary>
    public static Vector3 getRandomPositionInMap()
    {
        // Factors of ±0.49 keep points just inside the edges: with MAP_SIZE.x 100, x falls between
        // -49 and 49.
        float pos_x = UnityEngine.Random.Range(-0.49f, 0.49f) * MAP_SIZE.x;
        float pos_y = UnityEngine.Random.Range(-0.49f, 0.49f) * MAP_SIZE.y;
        return new Vector3(pos_x, pos_y, 0);
    }

    /// <summary>
    /// 随机获取地图中心区域的一个位置
    /// </summary>
    public Vector3 clampMainRolePosInMap()
    {
        // Restricts the start position to the central 40% of the map in each axis.
        float pos_x = UnityEngine.Random.Range(-0.2f, 0.2f) * MAP_SIZE.x;
        float pos_y = UnityEngine.Random.Range(-0.2f, 0.2f) * MAP_SIZE.y;
        return new Vector3(pos_x, pos_y, 0);
    }
}
