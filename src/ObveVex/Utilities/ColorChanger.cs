/*
 * Sets the renderer's material colour every frame, to color or, when timeBased, to the gradient
 * sampled at the timer's progress.
 */
using UnityEngine;

namespace ObveVex.Utilities
{
    public class ColorChanger : TimedBehaviour
    {
        public override void OnUpdate()
        {
            if (gameObjectRenderer == null)
                gameObjectRenderer = GetComponent<Renderer>();

            if (gameObjectRenderer.material != null && gameObjectRenderer.material.color != color)
                gameObjectRenderer.material.color = color;

            // Runs after the fixed-colour write, so the gradient colour wins when timeBased.
            if (gameObjectRenderer.material != null && timeBased)
                gameObjectRenderer.material.color = colors.Evaluate(progress / duration);
        }

        public Renderer gameObjectRenderer;
        public Gradient colors;
        public Color color;
        public bool timeBased;
    }
}
