/*
 * Shared enums, made visible in every file by the global using. Layers and Layer share one number
 * range: Ground 8 to Enemy 13, Player_Bullet 14 and Enemy_Bullet 15, then EnemyMissile 16 and
 * EnemyPlane 17. LayerType reuses Car 9 and Player_Bullet 14.
 */
global using EvtaLio.Data;

namespace EvtaLio.Data
{
    public enum Layers
    {
        Ground = 8, Car, EnemyCar, Wheel, Players, Enemy, EnemyMissile = 16, EnemyPlane
    }

    public enum Layer
    {
        Player_Bullet = 14, Enemy_Bullet
    }

    public enum LayerType
    {
        Player = (int)Layers.Car, PlayerBullet = (int)Layer.Player_Bullet
    }

    public enum BodyType
    {
        Head, Body
    }

    public enum SeatType
    {
        sitLeft, sitRight, standHide
    }

    public enum WheelType
    {
        LeftFront, RightFront, LeftMotorWheel, RightMotorWheel
    }

    public enum CarState
    {
        Stop, Racing, Brake, Broken
    }

    public enum CarBrokenType
    {
        None, Random, LeftMotorWheel, RightMotorWheel, Body, Actor
    }
}
