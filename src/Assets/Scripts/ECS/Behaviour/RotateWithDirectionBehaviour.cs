/*
 * Each frame, sets the rotation view's local rotation so its up axis follows the current move
 * direction and its forward stays world forward.
 */
using UnityEngine;

public class RotateWithDirectionBehaviour : EntityBehaviour
{
    protected override bool UseUpdate()
    {
        return true;
    }

    [FillComponent]
    public MoveDirectionComponent MoveDir { get; set; }

    [FillComponent]
    public RotationComponent Rotation { get; set; }

    protected override void Update()
    {
        Rotation.view.localRotation = Quaternion.LookRotation(Vector3.forward, MoveDir.CurrentDirection);
    }
}
