// Stands in for the game's missing GlowStatus enum: glow rising (Indo) or falling (Vindo).
public enum GlowStatus
{
    Indo,
    Vindo
}
