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
    public RotationComponent View { get; set; }

    protected override void Update()
    {
        View.view.localRotation = Quaternion.LookRotation(Vector3.forward, MoveDir.CurrentDirection);
    }
}
