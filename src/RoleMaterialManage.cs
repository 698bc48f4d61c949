/*
 * Builds a role skin material on request: it loads the texture named rName asynchronously from
 * Resources under Role/Skin, wraps it in a new Sprites/Default material named after it, and hands
 * the material to the callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class RoleMaterialManage : MaterialManage<RoleMaterialManage>
{

    public RoleMaterialManage()
    {
    }

    protected override IEnumerator onCreateMaterialAsync(string rName, System.Action<Material> callBack)
    {
        ResourceRequest rrq = Resources.LoadAsync<Texture>(string.Format("Role/Skin/{0:s}", rName));
        yield return rrq;

        Material material = new Material(Shader.Find("Sprites/Default"));
        // If no texture exists at that path, the material still reaches the callback, with a null
        // main texture.
        material.mainTexture = rrq.asset as Texture;
        material.name = rName;

        if (null != callBack)
        {
            callBack(material);
        }
    }

}
