// A 2D particle system drawn as GUI sprites on a layer (the title screen's snow). Destroy takes
// its particles off the layer.
using System.Collections.Generic;

public class SelrolinParticle2dSystem
{
	public int Layer;
	public List<Sprite> Particles = new List<Sprite>();

	public void Destroy()
	{
		foreach (Sprite p in Particles)
			SpriteCollection.Remove(Layer, p);
		Particles.Clear();
	}
}
