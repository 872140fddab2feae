// The kind of a hero (HeroInfo). The code names none of its values.
public enum EHeroType
{
}
