/*
 * Holds the logo Image of one pooled company row in the free-reward list.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIFreeStuffCompanyReferences : MonoBehaviour
{
    public Image CompanyLogo;
}
