// Shows the scene as a grid of tiles, each filled with the colour at its centre.
sampler TextureSampler : register(s0);
float tileCount = 32;

float4 PixelShaderFunction(float2 texCoord : TEXCOORD0) : COLOR0
{
    float2 tile = (floor(texCoord * tileCount) + 0.5) / tileCount;
    return tex2D(TextureSampler, tile);
}

technique Tiles
{
    pass Pass1
    {
        PixelShader = compile ps_2_0 PixelShaderFunction();
    }
}
