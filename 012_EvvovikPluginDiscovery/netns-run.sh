#!/bin/bash
# Runs a command inside a network namespace made for this run, where the discovery multicast stays:
# only lo, up with multicast, and the route 224.0.0.0/4 through lo. Needs root (ip netns).
# Usage: bash 012_EvvovikPluginDiscovery/netns-run.sh COMMAND [ARGS...]   (several programs: bash -c '...')
set -e
ns="evvovik-run-$$"
ip netns add "$ns"
trap 'ip netns del "$ns"' EXIT
ip -n "$ns" link set lo up multicast on
ip -n "$ns" route add 224.0.0.0/4 dev lo
ip netns exec "$ns" "$@"
