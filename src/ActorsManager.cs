using DragonBones;
using UnityEngine;

public static class ActorsManager
{
    /// <summary>
    /// Creates a hero's skeleton model from its prefab; a model for the UI goes on the UI layer.
    /// </summary>
    public static UnityArmatureComponent SpawnActorModel(string roleModelId, bool forUI, Transform parent)
    {
        GameObject model = Object.Instantiate(Resources.Load<GameObject>(roleModelId), parent);
        if (forUI)
            model.layer = 5;
        return model.GetComponent<UnityArmatureComponent>();
    }
}
