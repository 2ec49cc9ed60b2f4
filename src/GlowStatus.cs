// Glow rising (Indo) or falling (Vindo).
public enum GlowStatus
{
    Indo,
    Vindo
}
