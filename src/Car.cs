/*
 * Car adds no members of its own and uses only what Vehicle declares.
 */
using UnityEngine;

public class Car : Vehicle
{
}
