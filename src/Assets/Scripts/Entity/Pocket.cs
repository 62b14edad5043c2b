/*
 * Creates a pocket entity from a pooled object placed at pocketPosition. It records toPosition as
 * the target destination and passes the start position to DustySurpasedComponent. The entity is
 * removed on restart and when the object leaves the camera.
 */
using UnityEngine;
using DataComponents;
using EntityBehaviours;
using IXVELIX.ObjectPooling;


namespace EntityFactory.GameWorld
{
    public static class Pocket
    {
        public static Entity Create(Vector3 pocketPosition, Vector3 toPosition)
        {
            // Every pocket gets the same name; no counter is kept here.
            Entity entPocket = new Entity("Pocket");

            Transform gobj = ObjectPoolHandler.Get<Transform>("Pocket");
            gobj.position = pocketPosition;
            gobj.gameObject.SetActive(true);

            entPocket.AddComponents(
                new ViewComponent(gobj, entPocket),
                new TargetDestinationComponent() { position = toPosition},
                new DustySurpasedComponent(pocketPosition),
                new RemoveOutOfCameraComponent() { removeOutOfCameraTarget = gobj });

            entPocket.AddBehaviours(
                new RemoveOnRestartBehaviour() { StartOnAdd = true },
                new RemoveOutOfCameraBehaviour() { StartOnAdd = true });

            entPocket.Activate();
            return entPocket;
        }
    }
}
