/*
 * Adds no behaviour; enabling it only makes it the current controller.
 */
using UnityEngine;

public class NoneController : Controller
{
}
